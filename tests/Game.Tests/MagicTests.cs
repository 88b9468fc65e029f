using System.Linq;
using ELVABEX;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Spells, trap kills and burning grass: the GuiController members of
    /// src/GuiController.MagicTrapsGrounds.cs as heroes and traps reach them in a battle.
    /// </summary>
    public class MagicTests : GameTest
    {
        // A wizard carrying the spell: his action button selects him, the spell's button arms it
        // and a click on a free cell casts it there (Hero.UseMagic). Each element leaves its
        // ground: a cell type, or for storm, light and nature the effect object laid on the cell
        // (storm stands for light; rain: PlayerTests).
        [Theory]
        [InlineData(MagicEnum.MAGIC_FIRE_1, "Spell_Fire_1", CellType.OnFire, null)]
        [InlineData(MagicEnum.MAGIC_ICE_1, "Spell_Ice_1", CellType.OnIce, null)]
        [InlineData(MagicEnum.STONE_SPIKE, "Magic14", CellType.OnStoneSpike, null)]
        [InlineData(MagicEnum.MAGIC_STORM_1, "Spell_Storm_1", CellType.None, "LightningOnGroundPrefab")]
        [InlineData(MagicEnum.MAGIC_NATURE_1, "Spell_Nature_1", CellType.None, "NatureOnGroundPrefab")]
        public void SpellLeavesItsGroundOnTargetCell(MagicEnum magic, string button, CellType type, string groundPrefab)
        {
            var gui = StartBattle();
            var wizard = HeroOf<Wizard>(gui);
            wizard.Magic1 = magic;
            Click("WizardButton");
            Click(button);
            var cell = gui.CellGrid.Cells.First(c => !c.IsTaken && c.GetDistance(wizard.Cell) == 2);
            Click(cell);
            Frames(60);

            Assert.Equal(type, cell.cellType);
            if (groundPrefab != null)
            {
                var prefab = (GameObject)typeof(GuiController).GetField(groundPrefab).GetValue(gui);
                Assert.True(prefab != null, "the battle scene holds no " + groundPrefab);
                Vector3 at = cell.transform.position;
                Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == prefab.name + "(Clone)"
                    && Mathf.Abs(t.position.x - at.x) < 0.01f && Mathf.Abs(t.position.z - at.z) < 0.01f);
            }
        }

        // The level's spikes killing an enemy that walks in leave blood on its cell
        // (Unit.KillByTrap); on spear ground the trap asks for the blood once more
        // (Trap.TriggerDieEffect).
        [Theory]
        [InlineData(CellType.None)]
        [InlineData(CellType.OnSpear)]
        public void TrapKillLeavesBloodOnUnitsCell(CellType ground)
        {
            var gui = StartBattle();
            var cell = CellUnder(GameObject.Find("SpikeTrap").transform);
            cell.cellType = ground;
            var enemy = gui.FetchAllEnemeies()[0];
            enemy.CurrentHitPoints = 1;
            Program.InFrame(() => enemy.Move(cell, enemy.FindPath(gui.CellGrid.Cells, cell)));
            Assert.True(FramesUntil(() => enemy.IsDead, 600));

            Assert.Equal(CellType.OnBlood, cell.cellType);
        }

        // The wizard's bolt hitting an enemy in grass sets the grass alight on its cell
        // (GrassOnGround); once that fire is out, the knight's hit there lights nothing.
        [Fact]
        public void WizardHitSetsGrassAlightOnce()
        {
            var gui = StartBattle();
            var enemy = gui.FetchAllEnemeies()[0];
            enemy.CurrentHitPoints = 100;
            var cell = enemy.Cell;
            gui.ShowGrassOnBuild(cell);
            // The tile lies flat on the cell; its trigger is raised to the enemy's body here.
            Object.FindObjectOfType<GrassOnGround>().transform.position = enemy.transform.position;
            Frames(1);
            enemy.GetHitByProjectile(HeroOf<Wizard>(gui));
            Assert.Equal(CellType.OnFire, cell.cellType);

            cell.cellType = CellType.None;
            enemy.GetHitByProjectile(HeroOf<Knight>(gui));
            Frames(1);
            Assert.Equal(CellType.None, cell.cellType);
        }
    }
}
