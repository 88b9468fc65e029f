using DG.Tweening;
using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// An experience bar: it is scaled along X to the share of max reached.
    /// </summary>
    public class ExpBarCounter : MonoBehaviour
    {
        public void UpdateBar(int from, int to, int max, float duration)
        {
            DOTween.Kill(transform);
            transform.localScale = new Vector3(Ratio(from, max), transform.localScale.y, transform.localScale.z);
            transform.DOScaleX(Ratio(to, max), duration);
        }

        private static float Ratio(int value, int max)
        {
            return max > 0 ? Mathf.Clamp01((float)value / max) : 0f;
        }
    }
}
