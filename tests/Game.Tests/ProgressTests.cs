using System.Linq;
using ELVABEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Saved hero stats, played-level counters, rest, relics and the Evil God's summons, each on
    /// the path the game takes.
    /// </summary>
    public class ProgressTests : GameTest
    {
        // Opens a battle and presses the equip screen's start button: HeroSpawn clones each hero
        // prefab ("Knight(Clone)") and initialises it.
        static GuiController StartLevel(string scene = "Level01_Minor")
        {
            var gui = OpenBattle(scene);
            Click("StartBattle");
            return gui;
        }

        static Hero HeroNamed(GuiController gui, string name)
        {
            return gui.FetchAllHeroes().OfType<Hero>().Single(h => h.name == name);
        }

        // The Dwarf's saved stats all come back through Hero.Initialize alone (the other heroes
        // read their level in their own Initialize too).
        [Fact]
        public void HeroStatsComeBackAsSaved()
        {
            var hero = HeroNamed(StartLevel(), Constant.DWARF);
            hero.Level = 3;
            hero.Experience = 1234;
            hero.CurrentHitPoints = 1;
            GameManager.Instance.SaveHeroValues();

            hero = HeroNamed(StartLevel(), Constant.DWARF);
            Assert.Equal(new[] { 3, 1234, 1 }, new[] { hero.Level, hero.Experience, hero.CurrentHitPoints });
        }

        // An elite win counts; the next elite level starts its enemies one level up.
        [Fact]
        public void WonLevelCountsAndEnemiesLevelUp()
        {
            StartLevel("Level01_Elite").ShowLevelCompleteUI();
            Assert.Equal(1, GameManager.Instance.FetchNumOfPlayedLevel());

            SceneManager.LoadScene("Level02_Elite");
            Frames(1);
            Assert.Equal(EnemyLevelUp.LevelUp1, GameManager.Instance.EnemyLevel);
        }

        [Fact]
        public void RestSiteHealsInNextBattle()
        {
            HeroNamed(StartLevel(), Constant.KNIGHT).CurrentHitPoints = 1;
            GameManager.Instance.SaveHeroValues();
            SceneManager.LoadScene("Rest");
            Frames(1);
            Assert.True(StaticInfoManager.IsOnRestSite);
            // Leaving the rest site goes back to the map.
            Click("Continue");
            Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);

            var knight = HeroNamed(StartLevel(), Constant.KNIGHT);
            Assert.Equal(knight.TotalHitPoints, knight.CurrentHitPoints);
        }

        // The relic, carried in the Knight's equipment, gives one action point on the first hit.
        [Fact]
        public void AngerActionRelicGivesActionWhenHit()
        {
            var inventory = OpenBattle().InventoryCanvas;
            var relic = inventory.GetComponent<SaveLoad>().ItemPrefabs.First(i => i.GetComponent<DummyEquipment>().relic1 == RelicEnum.Anger_Action);
            inventory.GetComponentInChildren<PlayerUI>(true).KnightEquipment.GetComponent<StackGroup>().AddItemFromPrefab(relic, 1);
            Click("StartBattle");
            Frames(1);

            var knight = HeroNamed(GuiController.Instance, Constant.KNIGHT);
            Assert.True(knight.isRelicAnger_Action);
            knight.Defend(HeroNamed(GuiController.Instance, Constant.WIZARD), 1);
            Assert.Single(knight.Buffs, b => b.GetType().Name == "ActionPointBuff");
        }

        // The final level's Evil God, summoning at the player's turn, spawns enemies into the cells
        // its spawner marked at the end of the enemies' turn.
        [Fact]
        public void EvilGodSummonSpawnsEnemies()
        {
            var gui = StartLevel("Level05_Final_Boss");
            FramesUntil(() => PlayersTurn(gui), 60 * 30);
            Object.FindObjectOfType<EvilGod>().TurnModToTriggerSpawn = 1;
            Press(gui.NextButton);
            FramesUntil(() => !PlayersTurn(gui), 30 * 10);
            FramesUntil(() => PlayersTurn(gui), 60 * 30);
            int enemies = gui.FetchAllEnemeies().Count;
            Frames(30 * 5);
            Assert.True(gui.FetchAllEnemeies().Count > enemies);
        }
    }
}
