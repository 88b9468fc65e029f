/*
 * The level-complete screen. Display records the current map node as visited and saves the map. It
 * then animates and saves total experience, coins and reputation, and fills in per-hero experience
 * panels. The totals for coins and reputation come from the save file plus this level's
 * GameManager gains. repeatDisplay makes a second Display for the same node start from the first
 * call's loaded totals and skip the per-hero experience update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Map;
using Pixelplacement;
using TMPro;
using UnityEngine;
using UnityEngine.PlayerLoop;

namespace ELVABEX
{
    public class LevelComplete : MonoBehaviour
    {
        public GameObject TotalExpGainedText;
        public GameObject TotalCoinsText;
        public GameObject TotalReputationText;
        public GameObject PerHeroExpGainedText;

        public GameObject WizardExpAndLevelInfo;
        public GameObject KnightExpAndLevelInfo;
        public GameObject DwarfExpAndLevelInfo;
        public GameObject GiantExpAndLevelInfo;
        public GameObject AbilityCanvas;

        private int humanPlayerCount;
        private int totalExpGained;
        private int totalCoinsGained;
        private int totalReputationGained;

        private List<GameObject> players;

        /// <summary>
        /// These fields persist between Display calls on the same instance and drive the repeat
        /// detection.
        /// </summary>
        private bool rewardsApplied;
        private bool repeatDisplay;
        private Point rewardedPoint;
        private int loadedCoins;
        private int loadedReputation;

        public void Display()
        {
            MapManager manager = MapPlayerTracker.Instance.mapManager;
            Map.Map tempMap = manager.CurrentMap;
            Point tempCurrentPoint = MapPlayerTracker.CurrentNodePoint;

            // The node is appended only once, so the map is saved only the first time a node is
            // completed.
            if(tempCurrentPoint != null  && !tempMap.path.Contains(tempCurrentPoint))
            {
                tempMap.path.Add(tempCurrentPoint);
                manager.SaveMap();
            }

            // Experience must be computed first because UpdateHeroExpAndLevel reads totalExpGained
            // and humanPlayerCount. If the early return in UpdateTotalGainedExp fires, both stay
            // at their previous values.
            // A repeated Display for the same node reuses the totals loaded the first time and
            // gives no experience again.
            repeatDisplay = rewardsApplied && Equals(tempCurrentPoint, rewardedPoint);
            rewardsApplied = true;
            rewardedPoint = tempCurrentPoint;

            players = Singleton<GuiController>.Instance.Heros;
            UpdateTotalGainedExp();
            UpdateTotalCoins();
            UpdateTotalReputation();
            if (!repeatDisplay)
            {
                UpdateHeroExpAndLevel();
            }
        }

        /// <summary>
        /// Panels are first hidden, then re-enabled only for heroes present in GuiController's
        /// list.
        /// </summary>
        private void UpdateHeroExpAndLevel()
        {
            ResetHeroExpAndLevelDisplay();

            foreach (GameObject player in Singleton<GuiController>.Instance.Heros)
            {
                if (player == null)
                {
                    continue;
                }

                // Matching is by substring of the GameObject name, so a name containing two
                // keywords would enable both panels.
                if (player.name.Contains("Knight"))
                {
                    KnightExpAndLevelInfo.SetActive(true);
                    DisplayHeroGainedExp(KnightExpAndLevelInfo, "Knight");
                }

                if (player.name.Contains("Wizard"))
                {
                    WizardExpAndLevelInfo.SetActive(true);
                    DisplayHeroGainedExp(WizardExpAndLevelInfo, "Wizard");
                }

                if (player.name.Contains("Dwarf"))
                {
                    DwarfExpAndLevelInfo.SetActive(true);
                    DisplayHeroGainedExp(DwarfExpAndLevelInfo, "Dwarf");
                }

                // Barbarian heroes are shown in the panel named Giant.
                if (player.name.Contains("Barbarian"))
                {
                    GiantExpAndLevelInfo.SetActive(true);
                    DisplayHeroGainedExp(GiantExpAndLevelInfo, "Barbarian");
                }
            }
        }

        private void DisplayHeroGainedExp(GameObject heroExpAndLevelInfo, string heroName)
        {
            // The bare p check uses Unity's object truthiness, which also drops destroyed objects;
            // the first name match wins.
            Hero hero = players.Where(p => p != null && p)
                .Where(p => p.name.Contains(heroName))
                .Select(p => p.GetComponent<Hero>())
                .FirstOrDefault();

            if (hero != null)
            {
                // The amount is drawn again for each hero, so each hero's value can differ from
                // the figure shown in PerHeroExpGainedText.
                int gainedExp = GetGainedExpPerHero(totalExpGained, humanPlayerCount);
                HeroGainedExpAndLevel heroGainInfo = heroExpAndLevelInfo.GetComponent<HeroGainedExpAndLevel>();

                if (heroGainInfo == null)
                {
                    Debug.Log(heroName + ": HeroGainedExpAndLevel is null.");
                    return;
                }

                // Dead heroes are still displayed, but with 0 experience.
                if (hero.IsDead)
                {
                    gainedExp = 0;
                }

                heroGainInfo.Display(hero, gainedExp);
            }
        }

        private void ResetHeroExpAndLevelDisplay()
        {
            if (WizardExpAndLevelInfo != null)
            {
                WizardExpAndLevelInfo.SetActive(false);
            }

            if (KnightExpAndLevelInfo != null)
            {
                KnightExpAndLevelInfo.SetActive(false);
            }

            if (DwarfExpAndLevelInfo != null)
            {
                DwarfExpAndLevelInfo.SetActive(false);
            }

            if (GiantExpAndLevelInfo != null)
            {
                GiantExpAndLevelInfo.SetActive(false);
            }
        }

        private void UpdateTotalCoins()
        {
            if (TotalCoinsText == null)
            {
                return;
            }

            // Coins are loaded only on the first display, so a repeat does not stack. For example,
            // saved 50 plus 20 earned saves 70; a repeat starts from 50 again and saves 70, not
            // 90.
            if (!repeatDisplay)
            {
                loadedCoins = ES3.Load<int>("Coins", "elvabex.es3", 0);
            }
            int startCoins = loadedCoins;

            // The relic bonus of 10 is added to the starting value, so the counter animates from
            // the bonused amount.
            if (IsRelicTreasureEnable())
            {
                startCoins += 10;
            }
            totalCoinsGained = startCoins + Singleton<GameManager>.Instance.Coins;

            ScoreCounter scoreCounter = TotalCoinsText.GetComponent<ScoreCounter>();

            if (scoreCounter != null)
            {
                scoreCounter.UpdateScore(startCoins, totalCoinsGained, 1f);
            }

            // Save
            ES3.Save<int>("Coins", totalCoinsGained, "elvabex.es3");
        }

        /// <summary>
        /// Returns true as soon as any living hero has isRelicTreasure; dead or missing units are
        /// skipped.
        /// </summary>
        bool IsRelicTreasureEnable()
        {
            var heroes = Singleton<GuiController>.Instance.FetchAllHeroes(false);

            foreach (MyUnit unit in heroes)
            {
                if (unit != null && !unit.IsDead)
                {
                    var hero = unit.GetComponent<Hero>();
                    if (hero != null)
                    {
                        if (hero.isRelicTreasure)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        bool IsRelicTreasureReputationEnable()
        {
            var heroes = Singleton<GuiController>.Instance.FetchAllHeroes(false);

            foreach (MyUnit unit in heroes)
            {
                if (unit != null && !unit.IsDead)
                {
                    var hero = unit.GetComponent<Hero>();
                    if (hero != null)
                    {
                        if (hero.isRelicTreasure_Reputation)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void UpdateTotalReputation()
        {
            if (TotalReputationText == null)
            {
                return;
            }

            if (!repeatDisplay)
            {
                // A missing key starts reputation at 50, and a living hero with
                // isRelicTreasure_Reputation adds 5 before this level's gain.
                loadedReputation = ES3.Load<int>("Reputation", "elvabex.es3", 50);
            }
            int startReputation = loadedReputation;

            if (IsRelicTreasureReputationEnable())
            {
                startReputation += 5;
            }
            totalReputationGained = startReputation + Singleton<GameManager>.Instance.Reputation;
            
            ScoreCounter scoreCounter = TotalReputationText.GetComponent<ScoreCounter>();

            if (scoreCounter != null)
            {
                scoreCounter.UpdateScore(startReputation, totalReputationGained, 1f);
            }

            // Save
            ES3.Save<int>("Reputation", totalReputationGained, "elvabex.es3");
        }

        private void UpdateTotalGainedExp()
        {
            // If either text is missing, totalExpGained and humanPlayerCount keep their previous
            // values.
            if (TotalExpGainedText == null || PerHeroExpGainedText == null)
            {
                return;
            }

            // Experience and player count come from the first CellGrid found in the scene.
            totalExpGained = FindObjectOfType<CellGrid>().TotalExpGained;
            humanPlayerCount = FindObjectOfType<CellGrid>().TotalHumanUnit;
            ScoreCounter scoreCounter = TotalExpGainedText.GetComponent<ScoreCounter>();

            if (scoreCounter != null)
            {
                scoreCounter.UpdateScore(0, totalExpGained, 1f);
            }

            ScoreCounter scoreCounter1 = PerHeroExpGainedText.GetComponent<ScoreCounter>();
            int peExp = GetGainedExpPerHero(totalExpGained, humanPlayerCount);
            scoreCounter1.UpdateScore(0, peExp, 1f);
        }

        /// <summary>
        /// A count of 0 or less gives 0, avoiding division by zero.
        /// </summary>
        private int GetGainedExpPerHero(int totalExp, int playersCount)
        {
            if (playersCount <= 0)
            {
                return 0;
            }

            // For example, 100 experience and 3 players gives 33.33, which rounds to 33.
            int avgRewardPerPlayer = Mathf.RoundToInt((float)totalExp / playersCount);
            // The random factor is between 0.8 and 1.2, so 33 becomes roughly 26 to 40 after
            // rounding.
            float randomFactor = UnityEngine.Random.Range(0.8f, 1.2f);
            return Mathf.RoundToInt(avgRewardPerPlayer * randomFactor);
        }

        /// <summary>
        /// The scene change is requested before hero values are saved.
        /// </summary>
        public void Continue()
        {
            Singleton<GuiController>.Instance.ShowLevelSelectionScene();
            Singleton<GameManager>.Instance.SaveHeroValues();
        }

        public void Restart()
        {
            Singleton<GuiController>.Instance.RestartLevel();
        }
    }
}
