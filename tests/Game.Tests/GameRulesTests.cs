using System.Collections.Generic;
using ELVABEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Rules of the game's own code that the map and the battles rest on.
    /// </summary>
    public class GameRulesTests : GameTest
    {
        // The scene of each kind that a pick loads is checked from the map's nodes (FlowTests).
        // A mini-boss pick moves the run on to the next stage.
        [Fact]
        public void MiniBossPickAdvancesSavedStage()
        {
            OpenMap().MoveToRandomSceneByType(LevelType.MiniBoss);
            Assert.Equal(2, PlayerPrefs.GetInt("Stage", 1));
        }

        // Stage 1 holds one minor level: once it is played, the next minor pick moves on to stage 2.
        [Fact]
        public void UsedUpStageMovesOnToNextStage()
        {
            OpenMap().MoveToRandomSceneByType(LevelType.MinorEnemy);
            LevelSelectionManager.Instance.MoveToRandomSceneByType(LevelType.MinorEnemy);
            Assert.Equal("Level02_Minor", SceneManager.GetActiveScene().name);
            Assert.Equal(2, PlayerPrefs.GetInt("Stage", 1));
        }

        // The difficulty sets the enemies' base strength (Easy 0.65, Normal 1, Elite 1.2); on Normal
        // and Elite each battle's result nudges it 30% of the way to a step up or down.
        [Theory]
        [InlineData(2, 3, 10, 0, 0, 1.03f)]    // quick and unhurt: excellent
        [InlineData(2, 12, 10, 0, 20, 1.03f)]  // well under the best record: excellent
        [InlineData(2, 8, 5, 0, 0, 1.015f)]    // good
        [InlineData(2, 15, 10, 0, 0, 1f)]      // average
        [InlineData(2, 25, 10, 0, 0, 0.97f)]   // slow: poor
        [InlineData(2, 3, 10, 2, 0, 0.97f)]    // two of three hostages lost: poor
        [InlineData(3, 3, 10, 0, 0, 1.236f)]   // Elite
        [InlineData(1, 3, 10, 0, 0, 0.65f)]    // Easy ignores the battle results
        public void BattleResultSetsEnemyStrength(int difficulty, int turns, int heroHp, int hostagesLost, int bestRecord, float factor)
        {
            OpenBattle("Level01_Elite");
            var game = GameManager.Instance;
            game._GameDifficulty = game.GetGameDifficulty(difficulty);
            var hero = Object.FindObjectOfType<HeroSpawn>().HeroPrefabs[0];
            var hostage = game.HostageSpawnPrefab.GetComponent<HostageSpawn>().MinorHostagePrefabs[0];
            var heroes = new List<GameObject> { UnitWith(hero, heroHp) };
            List<GameObject> hostages = null;
            if (hostagesLost > 0)
            {
                hostages = new List<GameObject> { UnitWith(hostage, 10) };
                for (int i = 0; i < hostagesLost; i++)
                {
                    hostages.Add(UnitWith(hostage, 0));
                }
            }
            DynamicDifficultyManager.Instance.EvaluateBattlePerformance(turns, heroes, bestRecord, hostages);
            Assert.Equal(factor, game.EnemyStatFactor, 3);
        }

        /// <summary>
        /// A copy of the scene's hero or hostage with that many of its 10 hit points.
        /// </summary>
        static GameObject UnitWith(GameObject prefab, int hp)
        {
            var unit = Object.Instantiate(prefab).GetComponent<MyUnit>();
            unit.TotalHitPoints = 10;
            unit.CurrentHitPoints = hp;
            return unit.gameObject;
        }
    }
}
