using System.Collections.Generic;
using System.Linq;
using ELVABEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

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
        // and Elite each battle's result, taken on the level's heroes (unhurt here) and hostages,
        // nudges it 30% of the way to a step up or down.
        [Theory]
        [InlineData(2, 3, false, 0, 1.03f)]    // quick and unhurt: excellent
        [InlineData(2, 12, false, 20, 1.03f)]  // well under the best record: excellent
        [InlineData(2, 8, false, 0, 1.015f)]   // good
        [InlineData(2, 15, false, 0, 1f)]      // average
        [InlineData(2, 25, false, 0, 0.97f)]   // slow: poor
        [InlineData(2, 3, true, 0, 0.97f)]     // the hostages lost: poor
        [InlineData(1, 3, false, 0, 0.65f)]    // Easy ignores the battle results
        public void BattleResultSetsEnemyStrength(int difficulty, int turns, bool hostagesLost, int bestRecord, float factor)
        {
            ES3.Save("DifficultyLevel", difficulty, Constant.ES3_FILE);
            var gui = OpenBattle("Level01_Elite");
            Click("StartBattle");
            List<GameObject> hostages = null;
            if (hostagesLost)
            {
                gui.FetchAllHostages().ForEach(h => h.KillByTrap());
                hostages = gui.FetchAllHostages(true).Select(h => h.gameObject).ToList();
            }
            DynamicDifficultyManager.Instance.EvaluateBattlePerformance(turns, gui.Heros, bestRecord, hostages);
            Assert.Equal(factor, GameManager.Instance.EnemyStatFactor, 3);
        }
    }
}
