using System.Collections.Generic;
using System.Linq;
using ELVABEX;
using TigerForge;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The grid framework on the host's battle scene: a hero selected, moved and attacking by mouse,
    /// the turn handed to the AI and back, a win, a loss and a buff running out.
    /// </summary>
    public class GridTests : GameTest
    {
        static CellGrid Grid
        {
            get { return GuiController.Instance.CellGrid; }
        }

        static Cell At(int column, int row)
        {
            return GameObject.Find("Cell_" + column + "_" + row).GetComponent<Cell>();
        }

        /// <summary>
        /// A minor level, entered from the map as the program does (a win saves the map), with the
        /// named units (hero and enemy prefabs the scene holds) placed under UnitsParent on the given
        /// cells. The opening turn is ended and the enemies reported in position, as EnemySpawn does
        /// after its first spawn, so the human turn is on.
        /// </summary>
        static Unit[] Battle(params (string prefab, int column, int row)[] units)
        {
            OpenMap();
            SceneManager.LoadScene("Level01_Minor");
            var prefabs = Object.FindObjectOfType<HeroSpawn>().HeroPrefabs
                .Concat(GameManager.Instance.EnemySpawnPrefab.GetComponent<EnemySpawn>().MinorEnemyPrefabs).ToList();
            var parent = GameObject.FindGameObjectWithTag(Constant.UNITS_PARENT_TAG).transform;
            var placed = units.Select(u =>
            {
                var go = Object.Instantiate(prefabs.First(p => p.name == u.prefab), At(u.column, u.row).transform.position, Quaternion.identity);
                go.transform.SetParent(parent);
                var unit = go.GetComponent<Unit>();
                unit.PlayerNumber = go.tag == Constant.ENEMY_TAG ? Constant.ENEMY_PLAYER_NUMBER : Constant.PLAYER_NUMBER;
                return unit;
            }).ToArray();
            Frames(5);
            Grid.EndTurn(null);
            EventManager.EmitEvent(Constant.EVENT_ENEMY_IN_POSITION);
            Frames(60);
            return placed;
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

        // The walk ends on the clicked cell, the occupancy moves with the hero, and the path is paid
        // by the cost of the cells entered (1 + 2), not by their count.
        [Fact]
        public void SelectedHeroWalksToClickedCellPayingPathCost()
        {
            var units = Battle(("Barbarian", 2, 2), ("Skeleton", 8, 6));
            var hero = units[0];
            At(4, 2).MovementCost = 2;

            Click(hero);
            Assert.IsType<UnitStateMarkedAsSelected>(hero.UnitState);
            Click(At(4, 2));
            Frames(90);

            Assert.Same(At(4, 2), hero.Cell);
            Assert.Equal(At(4, 2).transform.position.x, hero.transform.position.x, 2);
            Assert.Equal(At(4, 2).transform.position.z, hero.transform.position.z, 2);
            Assert.False(At(2, 2).IsTaken);
            Assert.Same(hero.gameObject, At(4, 2).UnitOnCell);
            Assert.Equal(1, hero.MovementPoints);
            Assert.IsType<CellGridStateUnitSelected>(Grid.CellGridState);
        }

        // Key 1 arms the attack; a click on the adjacent enemy hits it, spends the action and ends
        // attack mode.
        [Fact]
        public void AttackOnAdjacentEnemyLowersItsHitPoints()
        {
            var units = Battle(("Barbarian", 2, 2), ("Skeleton", 3, 2));
            var hero = units[0];
            var enemy = units[1];
            int hp = enemy.CurrentHitPoints;

            Click(hero);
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

        // Next turn: the human turn ends, the AI plays (its far unit walks toward the hero), and the
        // board comes back to the human player; the round's end resets the hero buttons greyed at Next.
        [Fact]
        public void EndTurnPlaysAiTurnAndHandsBack()
        {
            var units = Battle(("Barbarian", 2, 2), ("Skeleton", 8, 5));
            var events = new List<string>();
            Grid.TurnEnded += (s, e) => events.Add("TurnEnded");
            Grid.NaiveAIStarted += (s, e) => events.Add("NaiveAIStarted");
            Grid.TurnStarted += (s, e) => events.Add("TurnStarted");
            int distance = units[1].Cell.GetDistance(units[0].Cell);

            NextTurn();

            Assert.Equal(new[] { "NaiveAIStarted", "TurnEnded", "TurnStarted" }, events);
            Assert.True(HeroActionOrder.Instance.GiantActionButton.interactable);
            Assert.IsType<HumanPlayer>(Grid.CurrentPlayer);
            Assert.False(GameManager.Instance.IsEnemyTurn);
            Assert.True(units[1].Cell.GetDistance(units[0].Cell) < distance);
        }

        // Dark energy running out wins: GameWinned is raised and the enemies' flee gate leads to the
        // reward screen of a minor level.
        [Fact]
        public void DarkEnergyRunningOutWinsLevel()
        {
            Battle(("Barbarian", 2, 2), ("Skeleton", 8, 5));
            int won = 0;
            Grid.GameWinned += (s, e) => won++;

            HudManager.Instance.ReduceDarkEnergy(GameManager.Instance.LevelTotalEnergy);
            Frames(600);

            Assert.Equal(1, won);
            Assert.True(GuiController.Instance.RewardCanvas.gameObject.activeInHierarchy);
        }

        // The level is lost only when the last hero goes down.
        [Fact]
        public void LastHeroDownFailsLevel()
        {
            var units = Battle(("Barbarian", 2, 2), ("Knight", 2, 4), ("Skeleton", 8, 5));
            int failed = 0;
            Grid.GameFailed += (s, e) => failed++;

            units[0].KillByTrap();
            Frames(1);
            Assert.Equal(0, failed);
            units[1].KillByTrap();
            Frames(300);

            Assert.Equal(1, failed);
            Assert.True(GuiController.Instance.LevelFailedCanvas.gameObject.activeInHierarchy);
        }

        // The Barbarian's shield (1000 defence for 1 turn) holds through the next human turn and is
        // undone and dropped at the one after.
        [Fact]
        public void ShieldBuffCountsDownAndIsUndone()
        {
            ES3.Save("BarbarianLEVEL", 3, Constant.ES3_FILE);
            var hero = Battle(("Barbarian", 2, 2), ("Skeleton", 8, 5))[0];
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
