using System;
using System.Linq;
using ELVABEX;
using Host;
using Map;
using TigerForge;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game as a player starts it: the main menu, a new game, and the first turn of a battle.
    /// </summary>
    public class StartTests : GameTest
    {
        public StartTests()
        {
            StaticInfoManager.DoCreateNewMap = false;
            StaticInfoManager.ClearInventoryAndEquipment = false;
            MapPlayerTracker.CurrentNodePoint = null;
        }

        static void Click(Transform parent, string button)
        {
            parent.Find(button).GetComponent<Button>().onClick.Invoke();
            Frames(1);
        }

        // The first start has no save: Continue is hidden. New game, a difficulty and Start save
        // the run and open the map; back at the menu Continue is offered.
        [Fact]
        public void MenuOffersContinueOnlyOnceAGameIsSaved()
        {
            SceneManager.LoadScene(0);
            Frames(1);
            var menu = MainMenu.Instance;
            Assert.True(menu.MainMenuCanvas.gameObject.activeSelf);
            Assert.False(menu.ContinueButton.activeSelf);
            Assert.False(menu.wishlistButton.activeSelf);

            Click(menu.MainMenuCanvas.transform, "NewGame");
            Assert.True(menu.DifficultyCanvas.gameObject.activeSelf);
            Click(menu.DifficultyCanvas.transform, "Elite");
            Click(menu.DifficultyCanvas.transform, "Start");
            Assert.Equal(Scenes.LevelSelection, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(3, ES3.Load("DifficultyLevel", "elvabex.es3", 0));

            SceneManager.LoadScene(0);
            Frames(1);
            Assert.True(MainMenu.Instance.ContinueButton.activeSelf);
        }

        // The equip screen's start button, a hero clicked and moved, the turn ended: the enemies
        // take their turn and the board comes back to the player.
        [Fact]
        public void FirstTurnOfBattle()
        {
            SceneManager.LoadScene(Scenes.IndexOf("Level01_Minor"));
            Frames(2);
            var gui = GuiController.Instance;
            Click(gui.InventoryCanvas.transform, "StartBattle");
            Func<bool> playersTurn = () => gui.HudCanvas.gameObject.activeInHierarchy && !GameManager.Instance.IsEnemyTurn && !gui.TurnInfoFadeInCanvas.isActiveAndEnabled;
            Assert.True(FramesUntil(playersTurn, 60 * 30));

            var hero = gui.FetchAllHeroes()[0];
            hero.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            Assert.IsType<UnitStateMarkedAsSelected>(hero.UnitState);
            var target = hero.GetAvailableDestinations(gui.CellGrid.Cells).First(c => !c.IsTaken);
            target.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            Assert.True(FramesUntil(() => !hero.isMoving, 30 * 10));
            Assert.Same(target, hero.Cell);

            bool enemyTurn = false;
            EventManager.StartListening("AIFinish", () => enemyTurn = true);
            Assert.True(gui.NextButton.activeInHierarchy);
            gui.NextButton.GetComponent<Button>().onClick.Invoke();
            Assert.True(FramesUntil(() => enemyTurn && gui.CellGrid.CurrentPlayer is HumanPlayer, 60 * 30));
            Assert.True(FramesUntil(playersTurn, 30 * 10));
            hero.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            Assert.IsType<UnitStateMarkedAsSelected>(hero.UnitState);
        }
    }
}
