using System.Collections;
using TMPro;
using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// A number text that counts from one value to another over a duration.
    /// </summary>
    public class ScoreCounter : MonoBehaviour
    {
        private TMP_Text scoreText;
        private int countId;

        /// <summary>
        /// A new count replaces one still running. A duration of 0 shows the end value at once.
        /// </summary>
        public void UpdateScore(int from, int to, float duration)
        {
            if (scoreText == null)
            {
                scoreText = GetComponent<TMP_Text>();
            }
            countId++;
            if (duration <= 0f)
            {
                SetScore(to);
                return;
            }
            StartCoroutine(CountScore(from, to, duration, countId));
        }

        private IEnumerator CountScore(int from, int to, float duration, int id)
        {
            for (float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
            {
                if (id != countId)
                {
                    yield break;
                }
                SetScore(Mathf.RoundToInt(Mathf.Lerp(from, to, elapsed / duration)));
                yield return null;
            }
            if (id == countId)
            {
                SetScore(to);
            }
        }

        private void SetScore(int score)
        {
            if (scoreText != null)
            {
                scoreText.text = score.ToString();
            }
        }
    }
}
