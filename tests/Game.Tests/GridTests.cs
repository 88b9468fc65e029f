using System.Linq;
using ELVABEX;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The grid framework on a battle started as the player starts it: a hero attacking by mouse,
    /// a loss and a buff running out over the turns.
    /// </summary>
    public class GridTests : GameTest
    {
        static CellGrid Grid
        {
            get { return GuiController.Instance.CellGrid; }
        }

        /// <summary>
        /// The Next Turn button, then frames until the board waits for the human player again.
        /// </summary>
        static void NextTurn()
        {
            Press(GuiController.Instance.NextButton);
            Frames(60);
            FramesUntil(() => Grid.CurrentPlayer is HumanPlayer && Grid.CellGridState is CellGridStateWaitingForInput, 900);
        }

        // Key 1 arms the attack; a click on the adjacent enemy hits it, spends the action and ends
        // attack mode.
        [Fact]
        public void AttackOnAdjacentEnemyLowersItsHitPoints()
        {
            var gui = StartBattle();
            var hero = HeroOf<BarbarianGiant>(gui);
            var enemy = gui.FetchAllEnemeies()[0];
            WalkTo(hero, Grid.Cells.First(c => !c.IsTaken && !c.IsTrap && c.GetDistance(enemy.Cell) == 1));
            int hp = enemy.CurrentHitPoints;

            Input.SetKey(KeyCode.Alpha1, true);
            Frames(1);
            Input.SetKey(KeyCode.Alpha1, false);
            Assert.True(InputManager.Instance.ForceAttackMode);
            Click(enemy);
            Frames(90);

            Assert.True(enemy.CurrentHitPoints < hp);
            Assert.Equal(0, hero.ActionPoints);
            Assert.False(InputManager.Instance.ForceAttackMode);
        }

        // The level is lost only when the last hero goes down.
        [Fact]
        public void LastHeroDownFailsLevel()
        {
            var gui = StartBattle();
            var heroes = gui.FetchAllHeroes();
            int failed = 0;
            Grid.GameFailed += (s, e) => failed++;

            heroes.Skip(1).ToList().ForEach(h => h.KillByTrap());
            Frames(1);
            Assert.Equal(0, failed);
            heroes[0].KillByTrap();
            Frames(300);

            Assert.Equal(1, failed);
            Assert.True(gui.LevelFailedCanvas.gameObject.activeInHierarchy);
        }

        // The Barbarian's shield (1000 defence for 1 turn) holds through the next human turn and is
        // undone and dropped at the one after.
        [Fact]
        public void ShieldBuffCountsDownAndIsUndone()
        {
            ES3.Save("BarbarianLEVEL", 3, Constant.ES3_FILE);
            var hero = HeroOf<BarbarianGiant>(StartBattle());
            int defence = hero.DefenceFactor;
            Click(hero);
            Press(HudManager.Instance.BarbarianBuffPanel.GetComponent<GiantBuffTrigger>().Buff2);
            Assert.Equal(defence + 1000, hero.DefenceFactor);

            NextTurn();
            Assert.Equal(defence + 1000, hero.DefenceFactor);
            Assert.Equal(0, hero.Buffs.Single().Duration);

            NextTurn();
            Assert.Equal(defence, hero.DefenceFactor);
            Assert.Empty(hero.Buffs);
        }
    }
}
