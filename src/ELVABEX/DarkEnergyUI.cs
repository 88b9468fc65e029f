/*
 * Drives a dark energy bar and number for the level, starting from GameManager's LevelTotalEnergy.
 * AddDamage subtracts from the running total and freezes all enemies once it reaches zero. It then
 * starts an MEC coroutine that, a second later, scales the bar, flashes it red when low, updates
 * the number and completes the game at zero. originalTotalEnergy keeps the starting value as the
 * denominator for the bar and the warning threshold.
 */
using DG.Tweening;
using Doozy.Engine.UI;
using MEC;
using Pixelplacement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace ELVABEX
{
    public class DarkEnergyUI : MonoBehaviour
    {
        public GameObject InfoPanel;
        public int totalEnergy = 100;
        public int currentEnergy = 100;

        public Image DarkEnergyBar;

        public TMP_Text CurrentEnergyNum;
        public List<GameObject> DarkCrystals;
        int originalTotalEnergy = 100;

        private Color originalColor;
        void Start()
        {
            if (InfoPanel != null)
            {
                InfoPanel.SetActive(false);
            }

            totalEnergy = Singleton<GameManager>.Instance.LevelTotalEnergy;
            if (Singleton<TestManager>.Instance != null)
            {
                if (Singleton<TestManager>.Instance.isSuperTest)
                {

                }
            }
            currentEnergy = totalEnergy;
            originalTotalEnergy = totalEnergy;

            if (CurrentEnergyNum != null)
            {
                CurrentEnergyNum.text = currentEnergy.ToString();
            }
            if (DarkEnergyBar != null)
            {
                originalColor = DarkEnergyBar.GetComponent<Image>().color;
            }
        }

        public void AddDamage(int damage)
        {
            // totalEnergy is overwritten with the remainder, so damage accumulates: 100 then
            // AddDamage(30) leaves 70, and a further AddDamage(20) leaves 50. Negative results
            // clamp to 0.
            currentEnergy = totalEnergy - damage;
            totalEnergy = currentEnergy;
            if (currentEnergy < 0)
            {
                currentEnergy = 0;
                totalEnergy = 0;
            }
            if (currentEnergy <= 0)
            {
                Singleton<GameManager>.Instance.FreezeAllEnemies();
            }
            // The coroutine receives this call's value, so the bar and number shown after the
            // delay match this call even if another AddDamage follows within the second.
            Timing.RunCoroutine(UpdateDarkEnergy(currentEnergy));



        }

        void UpdateCrystal(int currentEnergy)
        {

        }

        #region
        IEnumerator<float> UpdateDarkEnergy(int currentEnergy)
        {
            yield return Timing.WaitForSeconds(1f);
            // Float ratio against the starting energy: 50 of 100 gives 0.5, halving the bar's X
            // scale over 0.5 seconds.
            float remainRatio = (float)currentEnergy / originalTotalEnergy;

            if (DarkEnergyBar != null)
            {
                DarkEnergyBar.gameObject.transform.DOScaleX(remainRatio, 0.5f);
                FlashWarning(currentEnergy);
            }
            if (CurrentEnergyNum != null)
            {
                CurrentEnergyNum.text = currentEnergy.ToString();
            }

            if (currentEnergy <= 0)
            {
                Singleton<GameManager>.Instance.CompleteGame();
            }

        }

        void FlashWarning(int currentEnergy)
        {
            // The threshold is half the starting energy, but at least 25: 100 gives 50, while 40
            // gives 20, which is raised to 25. Below the threshold the bar resets to its original
            // color, then yoyos to translucent red without end.
            int warningEnerNum = originalTotalEnergy / 2;
            if (warningEnerNum < 25)
            {
                warningEnerNum = 25;
            }
            if (currentEnergy < warningEnerNum)
            {
                DarkEnergyBar.GetComponent<Image>().color = originalColor;
                DarkEnergyBar.GetComponent<Image>().DOColor(new Color(1, 0, 0, 0.5f), 0.5f).SetLoops(-1, LoopType.Yoyo);

            }
        }

        IEnumerator<float> RefreshCrystal(int currentEnergy)
        {
            yield return Timing.WaitForSeconds(1.5f);
            UpdateCrystal(currentEnergy);
        }

        /// <summary>
        /// Half-open range test that excludes the lower bound, includes the upper, and accepts the
        /// bounds in either order. With bounds 5 and 10, a value of 5 is false and 10 is true.
        /// </summary>
        bool IsBetween(int testValue, int bound1, int bound2)
        {
            return (testValue > Math.Min(bound1, bound2) && testValue <= Math.Max(bound1, bound2));
        }
        #endregion
    }
}
