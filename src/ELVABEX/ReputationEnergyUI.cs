/*
 * Keeps a reputation score saved through Easy Save and shows it as a horizontally scaled bar plus
 * a number. Start loads the saved score, using 50 if none exists, writes it back, and calls
 * AddDamage(0) so the display refresh and the zero check run once. AddDamage changes and saves the
 * score and ends the game at zero. It then starts a coroutine that, after a one-second wait,
 * rescales the bar and sets its colour state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MEC;
using DG.Tweening;
using TMPro;
using Pixelplacement;

namespace ELVABEX
{
    /// <summary>
    /// Show reputation as in an animated energy bar format with a crystal.
    /// </summary>
    public class ReputationEnergyUI : MonoBehaviour
    {
        public Image EnergyBar;
        public TMP_Text CurrentEnergyNum;
        public GameObject ReputationInfoPanel;

        /// <summary>
        /// Scale reference for the bar: 100, or the current score when that is higher.
        /// </summary>
        private int originalTotalEnergy = 100;
        public int currentEnergy = 100;

        private Color originalColor;



        private void Start()
        {
            // hints the level's information
            if (ReputationInfoPanel != null)
            {
                ReputationInfoPanel.SetActive(false);
            }

            // load data from save file
            currentEnergy = ES3.Load<int>("Reputation", "elvabex.es3", 50);
            
            if (CurrentEnergyNum != null)
                CurrentEnergyNum.text = currentEnergy.ToString();

            if (EnergyBar != null)
                originalColor = EnergyBar.GetComponent<Image>().color;

            // Saving is skipped when no TestManager exists or when its isSuperTest flag is set.
            if (TestManager.Instance != null && TestManager.Instance.isSuperTest == false)
            {
                // save data!
                ES3.Save<int>("Reputation", currentEnergy, "elvabex.es3");
            }

            AddDamage(0);
        }

        public void AddDamage(int damage)
        {
            // A negative damage raises the score, and the result is floored at 0, so 30 minus 45
            // gives 0.
            this.currentEnergy-= damage;
            if (this.currentEnergy < 0)
                this.currentEnergy = 0;

            if (TestManager.Instance != null && TestManager.Instance.isSuperTest == false)
            {
                // save data!
                ES3.Save<int>("Reputation", currentEnergy, "elvabex.es3");
            }

            // Game over fires on every call that leaves the score at zero, including the
            // AddDamage(0) call from Start.
            if (this.currentEnergy <= 0)
            {
                GameManager.Instance.FreezeAllEnemies();
                GameManager.Instance.GameOver();
            }

            Timing.RunCoroutine(UpdateReputationEnergy(this.currentEnergy));
        }

        private void UpdateCrystal(int currentEnergy)
        {
        }

        IEnumerator<float> UpdateReputationEnergy(int currentEnergy)
        {

            yield return Timing.WaitForSeconds(1);
            // The reference is read from the field after the wait, while the fraction uses the
            // argument: a score of 60 scales the bar to 60/100 = 0.6, and 150 scales it to 150/150
            // = 1.
            if (this.currentEnergy < 100)
                this.originalTotalEnergy = 100;
            else
                this.originalTotalEnergy = this.currentEnergy;

            float percent = (float)currentEnergy / originalTotalEnergy;
            if (EnergyBar != null)
            {
                // animate the energy bar
                // move the energy bar
                EnergyBar.gameObject.transform.DOScaleX(percent, 0.5f);

                FlashWarning(currentEnergy);
            }

            if (CurrentEnergyNum != null)
                CurrentEnergyNum.text = currentEnergy.ToString();
        }

        private void FlashWarning(int currentEnergy)
        {
            
            // Below half the reference score the bar pulses, so 40 against 100 is under 50 and
            // flashes, while 70 does not.
            int halfTotal = originalTotalEnergy / 2;
            if (halfTotal < 25)
                halfTotal = 25;
            // Killing the Image's existing tweens first stops an earlier pulse from continuing
            // once the score recovers.
            EnergyBar.GetComponent<Image>().DOKill();
            if (currentEnergy < halfTotal)
            {
                // Color when lower than a half
                EnergyBar.GetComponent<Image>().color = originalColor;
                // Yoyo with -1 loops pulses toward semi-transparent yellow indefinitely, replacing
                // any earlier colour tween.
                EnergyBar.GetComponent<Image>().DOColor(new Color(1f, 0.87f, 0.07f, 0.5f), 0.5f).SetLoops(-1, DG.Tweening.LoopType.Yoyo);
            }
            else
            {
                EnergyBar.GetComponent<Image>().color = originalColor;
            }
        }

        IEnumerator<float> RefreshCrystal(int currentEnergy)
        {

            yield return Timing.WaitForSeconds(1.5f);

            UpdateCrystal(currentEnergy);

        }

        /// <summary>
        /// True when testValue is above the smaller bound and at most the larger, whatever the
        /// order of the bounds: (10, 10, 5) is true, while (5, 5, 10) is false.
        /// </summary>
        private bool IsBetween(int testValue, int bound1, int bound2)
        {
            return (testValue > Mathf.Min(bound1, bound2) && testValue <= Mathf.Max(bound1, bound2));
        }
    }

}
