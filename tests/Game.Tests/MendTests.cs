using System.Linq;
using System.Reflection;
using ELVABEX;
using Host;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Calls mended by issue 4 (the joined GuiController, FetchAllHeroes, the reward page, the
    /// barrels' spills) as the battle's jobs reach them.
    /// </summary>
    public class MendTests : GameTest
    {
        /// <summary>
        /// The won level's reward screen, once the enemies have fled and the music and the fade
        /// have passed.
        /// </summary>
        static ELVABEX.RewardCanvas Win(GuiController gui)
        {
            GameManager.Instance.CompleteGame();
            for (int i = 0; i < 60 && !gui.RewardCanvas.gameObject.activeInHierarchy; i++)
            {
                Frames(30);
            }
            Frames(1);
            Assert.True(gui.RewardCanvas.gameObject.activeInHierarchy, "no reward screen after the win");
            return gui.RewardCanvas.GetComponent<ELVABEX.RewardCanvas>();
        }

        // A hero's action button opens the relic panel (GuiController.ShowRelic, in the joined
        // class) with that hero's relics.
        [Fact]
        public void HeroButtonOpensRelicPanel()
        {
            var gui = StartBattle();
            gui.ShowRelicPanel(false);
            Click("BarbarianButton");
            Assert.True(gui.RelicCanvas.activeSelf);
            Assert.True(gui.RelicCanvas.GetComponent<RelicCanvas>().GiantEquipment.gameObject.activeSelf);
        }

        // Clicking an offer on the reward screen turns the scroll to that offer's page.
        [Fact]
        public void RewardClickTurnsToItsPage()
        {
            var rewards = Win(StartBattle());
            var items = rewards.GetComponentsInChildren<RewardItem>();
            Assert.Equal(3, items.Length);
            var last = items.OrderBy(i => i.PageIndex).Last();
            Program.InFrame(last.ShowRewardImage);
            var scroll = rewards.RewardScroll.GetComponent<HorizontalScrollSnap>();
            // The stand-in keeps the page it was sent to and has no getter for it.
            var page = typeof(HorizontalScrollSnap).GetField("currentPage", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(2, (int)page.GetValue(scroll));
        }

        // Level complete counts the living heroes: a dead holder's treasure relic adds no coins,
        // and only the living heroes' values are saved for the next battle.
        [Fact]
        public void LevelCompleteCountsLivingHeroes()
        {
            var gui = StartBattle();
            var knight = HeroOf<Knight>(gui);
            var wizard = HeroOf<Wizard>(gui);
            knight.Relic1 = RelicEnum.Treasure;
            int knightSavedHp = ES3.Load("KnightCurrentHitPoints", Constant.ES3_FILE, -1);
            knight.KillByTrap();
            Win(gui);
            Click("RewardContinue");
            Assert.Equal(GameManager.Instance.Coins, ES3.Load("Coins", Constant.ES3_FILE, 0));
            Click("LevelCompleteContinue");
            Assert.Equal(knightSavedHp, ES3.Load("KnightCurrentHitPoints", Constant.ES3_FILE, -1));
            Assert.Equal(wizard.CurrentHitPoints, ES3.Load("WizardCurrentHitPoints", Constant.ES3_FILE, -1));
        }

        // A pushed acid barrel bursts 1.5 s later and spills acid on the cell it was pushed to
        // (ExplosionUnit.TriggerAcid).
        [Fact]
        public void PushedAcidBarrelSpillsAcidOnItsCell()
        {
            var gui = StartBattle();
            Assert.True(gui.AcidBarrelPrefab != null, "the battle scene holds no AcidBarrelPrefab");
            var wizard = HeroOf<Wizard>(gui);
            wizard.Magic1 = MagicEnum.ACID_BARREL;
            Click("WizardButton");
            Click("Magic20");
            // A free cell beside the wizard whose cell beyond, where the push lands, is free too.
            Vector3 from = wizard.Cell.transform.position;
            var cell = gui.CellGrid.Cells.First(c => !c.IsTaken && c.GetDistance(wizard.Cell) == 1
                && gui.CellGrid.Cells.Any(d => !d.IsTaken && Vector3.Distance(d.transform.position, c.transform.position * 2 - from) < 0.1f));
            Click(cell);
            var barrel = cell.UnitOnCell.GetComponent<ExplosionUnit>();
            barrel.PushAway(wizard);
            Cell landed = barrel.Cell;
            Frames(90);
            Assert.NotSame(cell, landed);
            Assert.Equal(CellType.OnAcid, landed.cellType);
        }
    }
}
