using System;
using System.Linq;
using ELVABEX;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The relic panel, the living heroes at level complete (FetchAllHeroes) and the barrels'
    /// spills as the battle's jobs reach them.
    /// </summary>
    public class BattleTests : GameTest
    {
        // A hero's action button opens the relic panel (GuiController.ShowRelic) with that hero's
        // relics.
        [Fact]
        public void HeroButtonOpensRelicPanel()
        {
            var gui = StartBattle();
            gui.ShowRelicPanel(false);
            Click("BarbarianButton");
            Assert.True(gui.RelicCanvas.activeSelf);
            Assert.True(gui.RelicCanvas.GetComponent<RelicCanvas>().GiantEquipment.gameObject.activeSelf);
        }

        // Level complete counts the living heroes: a dead holder's treasure relic adds no coins to
        // the saved ones, and only the living heroes' values are saved for the next battle.
        [Fact]
        public void LevelCompleteCountsLivingHeroes()
        {
            ES3.Save("Coins", 40, Constant.ES3_FILE);
            var gui = StartBattle();
            var knight = HeroOf<Knight>(gui);
            var wizard = HeroOf<Wizard>(gui);
            knight.Relic1 = RelicEnum.Treasure;
            int knightSavedHp = ES3.Load("KnightCurrentHitPoints", Constant.ES3_FILE, -1);
            knight.KillByTrap();
            Win(gui);
            Click("RewardContinue");
            Assert.Equal(40 + GameManager.Instance.Coins, ES3.Load("Coins", Constant.ES3_FILE, 0));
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
            // A free cell beside the wizard whose cell beyond, where the push lands, is free too;
            // the start cells are random, so the wizard first walks where there is one.
            var cells = gui.CellGrid.Cells;
            Func<Cell, Cell> pushSpot = w => cells.FirstOrDefault(c => !c.IsTaken && c.GetDistance(w) == 1
                && cells.Any(d => !d.IsTaken && Vector3.Distance(d.transform.position, c.transform.position * 2 - w.transform.position) < 0.1f));
            WalkTo(wizard, cells.First(w => !w.IsTaken && pushSpot(w) != null));
            var cell = pushSpot(wizard.Cell);
            wizard.Magic1 = MagicEnum.ACID_BARREL;
            Click("WizardButton");
            Click("Magic20");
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
