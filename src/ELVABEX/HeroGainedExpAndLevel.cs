/*
 * Loads a hero's saved level and experience, adds the experience won, saves the result and
 * animates the counter and bar toward it. Display reads the saved values, shows the level, starts
 * UpdateExpCoroutine and hides the unlock button. The coroutine settles the final level and
 * experience at once, then replays the gain one level at a time from the old values. Each level
 * crossed starts WaitToUpdateLevelUpScore, which shows the final values, the button, particles and
 * sound.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// Saves a hero's experience gain with its level-ups, then animates it on the results panel,
    /// rolling over level-ups.
    /// </summary>
    public class HeroGainedExpAndLevel : MonoBehaviour
    {
        public GameObject ExpText;
        public GameObject NextLevelExpRequiredText;
        public GameObject CurrentLevelText;
        public GameObject ExperienceBar;
        public GameObject UnlockAbilityButton;
        public GameObject LevelUpEffect;

        private Hero heroUnit;

        private bool isLevelUp;
        private ScoreCounter scoreCounter;

        public void Display(Hero hero, int gainedExpPerHero)
        {
            isLevelUp = false;

            heroUnit = hero;
            // Keys are the hero's object name plus a suffix, stored in elvabex.es3. A hero never
            // saved starts at level 0 with 0 experience.
            heroUnit.Experience = ES3.Load<int>(heroUnit.name + "Experience", "elvabex.es3", 0);
            heroUnit.Level = ES3.Load<int>(heroUnit.name + "LEVEL", "elvabex.es3", 0);

            UpdateCurrentLevel(heroUnit.Level);
            StartCoroutine(UpdateExpCoroutine(gainedExpPerHero));

            if (UnlockAbilityButton != null)
            {
                UnlockAbilityButton.SetActive(false);
            }
        }

        private void UpdateCurrentLevel(int currentLevel)
        {
            if (CurrentLevelText == null)
            {
                return;
            }
            CurrentLevelText.GetComponent<TMP_Text>().text = currentLevel.ToString();
            UpdateNextLevelExpRequired(currentLevel);
        }

        private void UpdateNextLevelExpRequired(int currentLevel)
        {
            if (NextLevelExpRequiredText == null)
            {
                return;
            }
            NextLevelExpRequiredText.GetComponent<TMP_Text>().text = CalculateNextLevelExpRequired(currentLevel).ToString();
        }

        /// <summary>
        /// Each level needs a flat step. Level 0 needs 1000, level 1 needs 2000 and level 4 needs
        /// 5000.
        /// </summary>
        private int CalculateNextLevelExpRequired(int currentLevel)
        {
            return (currentLevel + 1) * 1000;
        }

        private IEnumerator UpdateExpCoroutine(int gainedExp)
        {
            if (ExpText == null)
            {
                yield break;
            }
            scoreCounter = ExpText.GetComponent<ScoreCounter>();
            if (scoreCounter == null)
            {
                Debug.Log(heroUnit.name + ": ScoreCounter is null.");
                yield break;
            }

            // These locals keep the values from before the gain, because heroUnit is advanced
            // below and the animation must start from the old level.
            int expToAdd = gainedExp;
            int currentLevel = heroUnit.Level;
            int currentExp = heroUnit.Experience;
            bool isExceed = false;

            // The hero takes the whole gain and it is saved before the bar plays it, so leaving
            // the screen early (Continue saves the hero's values) keeps the level and experience
            // the bar ends on.
            heroUnit.Experience += gainedExp;
            // Example: level 1 with 1500 plus a gain of 1200 gives 2700. That is at least 2000, so
            // the hero ends at level 2 with 700, and 700 is below 3000.
            while (heroUnit.Experience >= CalculateNextLevelExpRequired(heroUnit.Level))
            {
                heroUnit.Experience -= CalculateNextLevelExpRequired(heroUnit.Level);
                heroUnit.Level++;
            }
            ES3.Save(heroUnit.name + "LEVEL", heroUnit.Level, "elvabex.es3");
            ES3.Save(heroUnit.name + "Experience", heroUnit.Experience, "elvabex.es3");

            while (expToAdd > 0)
            {
                int nextLevelExpRequired = CalculateNextLevelExpRequired(currentLevel);
                int expNeeded = nextLevelExpRequired - currentExp;
                // Same example: 500 is needed, so the bar fills from 1500 to 2000 and snaps to 0.
                // The remaining 700 goes to the next pass, which takes the else branch and runs
                // from 0 to 700.
                if (expToAdd >= expNeeded)
                {
                    scoreCounter.UpdateScore(currentExp, nextLevelExpRequired, 1f);
                    // ExperienceBar has no null check, so it must be assigned whenever ExpText has
                    // a ScoreCounter.
                    ExperienceBar.GetComponent<ExpBarCounter>().UpdateBar(currentExp, nextLevelExpRequired, nextLevelExpRequired, 1f);
                    yield return new WaitForSeconds(1f);

                    float expToZeroTime = 0.01f;
                    scoreCounter.UpdateScore(0, 0, expToZeroTime);
                    ExperienceBar.GetComponent<ExpBarCounter>().UpdateBar(0, 0, CalculateNextLevelExpRequired(currentLevel + 1), expToZeroTime);
                    yield return new WaitForSeconds(expToZeroTime);

                    expToAdd -= expNeeded;
                    currentLevel++;
                    currentExp = 0;
                    isExceed = true;

                    UpdateCurrentLevel(currentLevel);
                    // Started once per level crossed, so several level-ups run several of these,
                    // and each shows the final values.
                    StartCoroutine(WaitToUpdateLevelUpScore());

                }
                else
                {
                    int updatedExp = currentExp + expToAdd;
                    scoreCounter.UpdateScore(currentExp, updatedExp, 1f);
                    ExperienceBar.GetComponent<ExpBarCounter>().UpdateBar(currentExp, updatedExp, CalculateNextLevelExpRequired(currentLevel), 1f);
                    currentExp = updatedExp;
                    expToAdd = 0;
                }
            }

            isLevelUp = isExceed;
        }

        private IEnumerator WaitToUpdateLevelUpScore()
        {
            // Waits past the next one-second animation, then writes the saved experience and level
            // directly.
            yield return new WaitForSeconds(1.5f);
            scoreCounter.UpdateScore(0, heroUnit.Experience, 0f);
            UpdateCurrentLevel(heroUnit.Level);

            yield return new WaitForSeconds(0.5f);
            if (UnlockAbilityButton != null)
            {
                UnlockAbilityButton.SetActive(true);
            }
            if (LevelUpEffect != null)
            {
                var particle = LevelUpEffect.GetComponent<ParticleSystem>();
                if (particle != null)
                    particle.Emit(50);
            }
            //Retrieve the sound manager
            SoundManager.Instance.PlayLevelUpSound();
        }

        private IEnumerator WaitToUpdateLevelUpBar()
        {
            yield return new WaitForSeconds(1.5f);
            ExperienceBar.GetComponent<ExpBarCounter>().UpdateBar(0,
                heroUnit.Experience,
                CalculateNextLevelExpRequired(heroUnit.Level),
                0f);
        }
    }
}
