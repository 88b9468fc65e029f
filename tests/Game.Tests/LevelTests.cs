using System.Collections.Generic;
using System.Linq;
using ELVABEX;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// What the battle levels hold: the enemy and boss kinds, the level objects, the hostages and
    /// the chests, each as a player meets them.
    /// </summary>
    public class LevelTests : GameTest
    {
        /// <summary>
        /// A battle level started from its equip screen, up to the player's first turn.
        /// </summary>
        static GuiController StartLevel(string scene)
        {
            var gui = OpenBattle(scene);
            Click("StartBattle");
            Assert.True(FramesUntil(() => PlayersTurn(gui), 60 * 30));
            return gui;
        }

        static void NextRound(GuiController gui)
        {
            Press(gui.NextButton);
            FramesUntil(() => !PlayersTurn(gui), 30 * 10);
            FramesUntil(() => PlayersTurn(gui), 60 * 30);
        }

        // The level's spawner brings only the kind (its prefab from the scene's lists) into the
        // battle; within two rounds the kind shows its special on itself, its fellows or the heroes.
        [Theory]
        [InlineData("Level01_Minor", "SkeletonKnight")]
        [InlineData("Level01_Minor", "CoffinSkeleton")]
        [InlineData("Level01_Minor", "ExplosiveSoldier")]
        [InlineData("Level01_Minor", "AttackSoul")]
        [InlineData("Level01_Minor", "ChainSoul")]
        [InlineData("Level01_Boss", "MedusaBoss")]
        public void EnemyKindDoesItsSpecial(string scene, string kind)
        {
            var gui = OpenBattle(scene);
            var spawn = Object.FindObjectsOfType<EnemySpawn>().Single(s => s.EnableSpawn);
            var lists = new[] { spawn.MinorEnemyPrefabs, spawn.EliteEnemyPrefabs, spawn.SoulEnemyPrefabs, spawn.TreasureEnemyPrefabs, spawn.BossEnemyPrefabs };
            var prefab = lists.SelectMany(l => l).Single(p => p.name == kind);
            foreach (var list in lists)
            {
                list.Clear();
                list.Add(prefab);
            }
            Click("StartBattle");
            Assert.True(FramesUntil(() => PlayersTurn(gui), 60 * 30));

            var heroes = gui.FetchAllHeroes();
            System.Func<List<MyUnit>, bool> special = kind switch
            {
                "SkeletonKnight" or "AttackSoul" => units => units.Any(u => u.Is1AttackAdded),
                "CoffinSkeleton" => units => units.Any(u => u.DoGetup),
                "ExplosiveSoldier" => units => units.All(u => u.EnableDeadExploded),
                _ => units => heroes.Any(h => h.MovementPoints == 0), // ChainSoul and MedusaBoss lock a hero
            };
            var kindUnits = gui.FetchAllEnemeies().Where(u => u.name.StartsWith(kind)).ToList();
            Assert.NotEmpty(kindUnits);
            for (int round = 0; round < 2 && !special(kindUnits); round++)
            {
                NextRound(gui);
            }
            Assert.True(special(kindUnits));
        }

        // The level's obstacles have dropped in onto their cells; a hero walking onto the power-up
        // picks it up; a hero's blow sets the explosion barrel off; an enemy walking into the spikes
        // takes their damage.
        [Fact]
        public void LevelObjectsReactToUnits()
        {
            var gui = StartLevel("Level01_Minor");
            var crate = Object.FindObjectOfType<Wooden>().GetComponent<ExplosionObstacle>();
            Assert.Equal(crate.ObCell.transform.position, crate.transform.position);

            var power = Object.FindObjectOfType<PowerUp>();
            var heroes = gui.FetchAllHeroes().OfType<Hero>().ToList();
            int attack = heroes[0].AttackFactor;
            WalkTo(heroes[0], CellUnder(power));
            Assert.True(FramesUntil(() => power == null, 60));
            Assert.Equal(attack + 1, heroes[0].AttackFactor);
            Assert.Single(heroes[0].Buffs.OfType<DefenceBuff>());

            var barrel = GameObject.Find("ExplosionBarrel").GetComponent<Unit>();
            WalkTo(heroes[1], gui.CellGrid.Cells.First(c => !c.IsTaken && !c.IsTrap && c.GetDistance(barrel.Cell) == 1));
            Input.SetKey(KeyCode.Alpha1, true);
            Frames(1);
            Input.SetKey(KeyCode.Alpha1, false);
            Click(barrel);
            Assert.True(FramesUntil(() => barrel == null, 300));

            var spikes = CellUnder(GameObject.Find("SpikeTrap").transform);
            var enemy = gui.FetchAllEnemeies()[0];
            int hp = enemy.CurrentHitPoints;
            Program.InFrame(() => enemy.Move(spikes, enemy.FindPath(gui.CellGrid.Cells, spikes)));
            Assert.True(FramesUntil(() => enemy.CurrentHitPoints < hp, 600));
            Assert.Equal(hp - 1, enemy.CurrentHitPoints);
        }

        // An obstacle stands on its cell: the cell is taken with the obstacle on it, and a hero
        // sent onto it stays where he is.
        [Fact]
        public void ObstacleHoldsItsCell()
        {
            var gui = StartLevel("Level01_Minor");
            var block = Object.FindObjectOfType<StoppableObstacle>().GetComponent<ExplosionObstacle>();
            Assert.True(block.ObCell.IsTaken);
            Assert.Same(block.gameObject, block.ObCell.UnitOnCell);
            var knight = HeroOf<Knight>(gui);
            var from = knight.Cell;
            WalkTo(knight, block.ObCell);
            Assert.Same(from, knight.Cell);
        }

        // A hero walking into the room where a villager is held frees it: the villager may move
        // and follows its rescuer, and the arrow turns to the withdraw point.
        [Fact]
        public void HeroRescuesHostage()
        {
            var gui = StartLevel("Level01_Elite");
            var room = Object.FindObjectOfType<HostageTrigger>();
            var hostage = room.HostageArray[0];
            var arrow = Object.FindObjectOfType<IndicatorArrow>();
            WalkTo(HeroOf<Knight>(gui), gui.CellGrid.Cells.First(c => !c.IsTaken && c.GetDistance(hostage.Cell) == 1));
            Assert.True(hostage.IsMovable);
            Assert.NotNull(hostage.GetComponent<Hostage>().HeroWhoSaveMe);
            Assert.True(arrow.LeftArrow.activeSelf && !arrow.RightArrow.activeSelf);
        }

        // The heroes walk onto each chest of a treasure level entered from the map (a win saves
        // the map): the HUD counts them, and the last one completes the level's goal, which wins
        // it; the results screen's total experience holds the chests' 200 each.
        [Fact]
        public void CollectedChestsCompleteTreasureGoal()
        {
            OpenMap();
            var gui = StartLevel("Level01_Treasure");
            bool won = false;
            gui.CellGrid.GameWinned += (s, e) => won = true;
            var chests = Object.FindObjectOfType<GoalTargets>().GetComponentsInChildren<GoldCoinsChest>();
            Assert.False(gui.CellGrid.IsGoalComplete);
            var heroes = gui.FetchAllHeroes().OfType<Hero>().ToList();
            for (int i = 0; i < chests.Length; i++)
            {
                WalkTo(heroes[i], CellUnder(chests[i]));
                Frames(5);
            }
            Assert.True(won && gui.CellGrid.IsGoalComplete);
            var counter = Object.FindObjectOfType<ChestCollectionInfo>();
            Assert.Equal("3", counter.ChestCollectedNumText.GetComponent<TMPro.TMP_Text>().text);

            Win(gui);
            Click("RewardContinue");
            Frames(90);
            var total = Object.FindObjectOfType<LevelComplete>().TotalExpGainedText.GetComponent<TMPro.TMP_Text>();
            Assert.Equal((GameManager.Instance.MissionCompleteExp + chests.Length * 200).ToString(), total.text);
        }
    }
}
