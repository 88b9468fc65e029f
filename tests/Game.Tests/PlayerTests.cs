using System.Collections.Generic;
using System.Linq;
using ELVABEX;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// What the player's drag, sliders and the scenes' wiring make reachable: equipping at the
    /// equip step, picking a reward, the restart confirmation and the options.
    /// </summary>
    public class PlayerTests : GameTest
    {
        // A spell dragged from the bag into the Wizard's equipment at the equip step is his in the
        // battle: its button arms it and a click on a free cell casts it there.
        [Fact]
        public void SpellEquippedAtEquipStepIsCastInBattle()
        {
            var gui = StartBattle(equip =>
            {
                var rewards = equip.RewardCanvas.GetComponent<ELVABEX.RewardCanvas>().Magics_Common;
                equip.AddInventoryItem(rewards.Select(n => n.GetComponentInChildren<RewardItem>(true).Reward).First(r => r.Item.name == "Magic_WATER_RAIN"));
                var item = equip.InventoryCanvas.GetComponent<InventoryCanvas>().Inventory.GetComponentInChildren<StackItem>();
                var cell = GameObject.Find("WizardEquipmentCell0").GetComponent<StackCell>();
                Program.InFrame(() => cell.DropItem(item));
            });
            var wizard = HeroOf<Wizard>(gui);
            Click("WizardButton");
            Click("Magic5");
            var target = gui.CellGrid.Cells.First(c => !c.IsTaken && c.GetDistance(wizard.Cell) == 2);
            Click(target);
            Frames(60);

            Assert.Equal(CellType.OnWater, target.cellType);
        }

        // The volume set on the options screen is saved when the player leaves it and is the
        // sound's volume at the next start.
        [Fact]
        public void ChangedVolumeIsSavedAndReadBack()
        {
            OpenMainMenu();
            Click("Options");
            var volume = GameObject.Find("Volume").GetComponent<Slider>();
            Program.InFrame(() => volume.value = 0.3f);
            Click("OptionsBack");

            EngineLoop.Reset(DataFolder);
            Scenes.RegisterAll();
            OpenMainMenu();
            Assert.Equal(0.3f, SoundManager.Instance.GetMusicSource().volume);
        }

        /// <summary>
        /// The main menu once its music has faded in to the saved volume.
        /// </summary>
        static void OpenMainMenu()
        {
            SceneManager.LoadScene(Scenes.MainMenu);
            Frames(60);
        }

        // The offer the player clicks on the reward screen is the one Continue puts in the bag.
        [Fact]
        public void PickedRewardIsKept()
        {
            var rewards = Win(StartBattle());
            var offers = rewards.GetComponentsInChildren<RewardItem>().OrderBy(i => i.PageIndex).ToList();
            Press(offers.Last().gameObject);
            Click("RewardContinue");

            var bag = ES3.Load("Inventory", Constant.ES3_FILE, new List<string>());
            Assert.Equal(new[] { offers.Last().Reward.Item.name }, bag);
        }

        // Each offer comes as the kind of its item: a spell only as a spell.
        [Fact]
        public void RewardsOfferedAsTheirKind()
        {
            var offers = Win(StartBattle()).GetComponentsInChildren<RewardItem>();
            Assert.NotEmpty(offers);
            Assert.All(offers, o => Assert.Equal(o.Reward.Item.GetComponent<DummyEquipment>().magic1 != MagicEnum.DEFAULT, o.rewardType == RewardType.Magic));
        }

        // The pause menu's Restart asks first; the confirmation's Restart keeps the difficulty's
        // share of the coins and half the reputation, and starts the level again.
        [Fact]
        public void RestartConfirmationRestartsWithPenalty()
        {
            var gui = StartBattle();
            ES3.Save("Coins", 100, Constant.ES3_FILE);
            ES3.Save("Reputation", 40, Constant.ES3_FILE);
            Click("Settings");
            Click("PauseRestart");
            Assert.True(gui.RestartConfirmCanvas.gameObject.activeInHierarchy);
            Assert.Equal(100, ES3.Load("Coins", Constant.ES3_FILE, 0));

            Click("ConfirmRestart");
            Frames(2);
            Assert.Equal((int)(100 * GameManager.Instance.PenaltyPercentage), ES3.Load("Coins", Constant.ES3_FILE, 0));
            Assert.Equal(20, ES3.Load("Reputation", Constant.ES3_FILE, 0));
            Assert.NotSame(gui, GuiController.Instance);
            Assert.True(GuiController.Instance.InventoryCanvas.gameObject.activeInHierarchy);
        }
    }
}
