using System.Collections.Generic;
using System.Linq;
using ELVABEX;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rules of play in a battle started as the player starts it: the level goal, reputation, the
    /// heroes' list, experience, relics and the first turn.
    /// </summary>
    public class RuleTests : GameTest
    {
        /// <summary>
        /// The Next Turn button, then frames until the player has the board again.
        /// </summary>
        static void NextTurn(GuiController gui)
        {
            Press(gui.NextButton);
            Frames(60);
            FramesUntil(() => PlayersTurn(gui) || gui.IsGameFinished, 60 * 30);
        }

        // Each enemy killed drains the dark energy by its own factor, once; killing the enemies
        // turn after turn empties the bar, wins the level and opens the reward screen.
        [Fact]
        public void KillingEnemiesWinsLevel()
        {
            var gui = StartBattle();
            var bar = HudManager.Instance.DarkEnergyUI_GO.GetComponent<DarkEnergyUI>();
            int energy = bar.currentEnergy;
            var first = gui.FetchAllEnemeies()[0];
            first.KillByTrap();
            first.KillByTrap();
            Assert.Equal(energy - first.DarkEnergyDamageFactor, bar.currentEnergy);

            for (int turn = 0; turn < 15 && !gui.IsGameFinished; turn++)
            {
                gui.FetchAllEnemeies().ForEach(e => e.KillByTrap());
                Frames(60);
                if (!gui.IsGameFinished)
                {
                    NextTurn(gui);
                }
            }
            Assert.True(FramesUntil(() => gui.RewardCanvas.gameObject.activeInHierarchy, 30 * 60));
        }

        // The elite of an elite level carries 1.8 times its kind's dark energy: killing it drains
        // that much from the bar.
        [Fact]
        public void KilledEliteDrainsItsScaledEnergy()
        {
            var gui = OpenBattle("Level01_Elite");
            Click("StartBattle");
            Assert.True(FramesUntil(() => PlayersTurn(gui), 60 * 30));
            var bar = HudManager.Instance.DarkEnergyUI_GO.GetComponent<DarkEnergyUI>();
            int energy = bar.currentEnergy;
            var elite = gui.FetchAllEnemeies().Single(e => e.IsEliteEnemyBoss);
            elite.KillByTrap();
            Assert.Equal(energy - Mathf.RoundToInt(GameManager.Instance.FetchDarkEnergy(elite) * 1.8f), bar.currentEnergy);
        }

        // A hero down drops the reputation bar by the hero's factor, once, and the saved
        // reputation takes the hero-death penalty on top: 50, then 45 on the bar and 34 saved.
        [Fact]
        public void HeroDeathCostsReputation()
        {
            var gui = StartBattle();
            var bar = HudManager.Instance.ReputationEnergyUI_GO.GetComponent<ReputationEnergyUI>();
            var knight = HeroOf<Knight>(gui);
            Assert.Equal(50, bar.currentEnergy);

            knight.KillByTrap();
            knight.KillByTrap();

            Assert.Equal(50 - knight.ReputationEnergyDamageFactor, bar.currentEnergy);
            Assert.Equal(34, ES3.Load("Reputation", Constant.ES3_FILE, 0));
        }

        // The spawned heroes are the game's heroes: the Wizard's Inspire reaches every hero
        // within his range and raises its attack.
        [Fact]
        public void InspireReachesSpawnedHeroes()
        {
            ES3.Save("WizardLEVEL", 1, Constant.ES3_FILE);
            var gui = StartBattle();
            var wizard = HeroOf<Wizard>(gui);
            var heroes = gui.FetchAllHeroes();
            var attack = heroes.ToDictionary(h => h, h => h.AttackFactor);

            Click(wizard);
            Press(HudManager.Instance.WizardBuffPanel.GetComponent<WizardBuffTrigger>().Buff1);

            Assert.All(heroes.Where(h => h.Cell.GetDistance(wizard.Cell) <= wizard.AttackRange),
                h => Assert.Equal(attack[h] + 1, h.AttackFactor));
            Assert.Contains(heroes, h => h != wizard && h.AttackFactor == attack[h] + 1);
        }

        // The results screen's gain is saved: the Knight, 100 short of level 1, gains more than
        // that; Continue pressed while his bar still fills saves level 1 with the rest of the
        // gain, and the next level's Knight starts from them.
        [Fact]
        public void ExperienceShownAfterWinIsSaved()
        {
            ES3.Save("KnightExperience", 900, Constant.ES3_FILE);
            var gui = StartBattle();
            HudManager.Instance.ReduceDarkEnergy(GameManager.Instance.LevelTotalEnergy);
            Assert.True(FramesUntil(() => gui.RewardCanvas.gameObject.activeInHierarchy, 30 * 60));
            Click("RewardContinue");
            Frames(10);
            Click("LevelCompleteContinue");
            Frames(2);
            Assert.Equal(1, ES3.Load("KnightLEVEL", Constant.ES3_FILE, 0));
            int experience = ES3.Load("KnightExperience", Constant.ES3_FILE, 0);
            Assert.InRange(experience, 1, 999);

            gui = OpenBattle();
            Click("StartBattle");
            var knight = HeroOf<Knight>(gui);
            Assert.Equal(1, knight.Level);
            Assert.Equal(experience, knight.Experience);
        }

        // The Barbarian's start-with-attack relic raises his attack for the battle's first turn.
        [Fact]
        public void StartRelicHoldsInFirstTurn()
        {
            ES3.Save("GiantEquipment", new List<string> { "Relic_StartWithAttack" }, Constant.ES3_FILE);
            var gui = OpenBattle();
            Click("StartBattle");
            Assert.True(FramesUntil(() => PlayersTurn(gui), 60 * 30));
            var barbarian = HeroOf<BarbarianGiant>(gui);
            Assert.Equal(barbarian.TotalAttackFactor + 1, barbarian.AttackFactor);
        }

        // In the first turn the hero buttons can be pressed, as in every later turn, and the turn
        // count is still 0.
        [Fact]
        public void HeroButtonsActiveInFirstTurn()
        {
            var gui = StartBattle();
            Assert.True(FramesUntil(() => PlayersTurn(gui), 60 * 30));
            var order = HeroActionOrder.Instance;
            Assert.True(order.WizardActionButton.interactable);
            Assert.True(order.KnightActionButton.interactable);
            Assert.True(order.GiantActionButton.interactable);
            Assert.Equal(0, gui.TurnCount);
        }

        // A slime killed splits: a new slime climbs out on its cell while the body still lies
        // there. The cell stays taken by the new slime after the body is gone.
        [Fact]
        public void UnitSpawnedWhereAUnitDiedHoldsTheCell()
        {
            var gui = StartBattle();
            var knight = HeroOf<Knight>(gui);
            var cell = gui.CellGrid.Cells.First(c => !c.IsTaken && c.cellType == CellType.None && c.GetDistance(knight.Cell) > 1);
            gui.SpawnSplitSlime(cell, 4, 1, 5);
            var slime = cell.UnitOnCell.GetComponent<MyUnit>();
            Frames(1);

            slime.Defend(knight, 100);
            Assert.True(FramesUntil(() => cell.UnitOnCell != null, 75));
            var newSlime = cell.UnitOnCell;
            Assert.NotSame(slime.gameObject, newSlime);
            Frames(30 * 6);

            Assert.True(cell.IsTaken);
            Assert.Same(newSlime, cell.UnitOnCell);
        }
    }
}
