using System;
using System.IO;
using System.Linq;
using ELVABEX;
using Host;
using Map;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts on an empty engine with its own data folder and the build's scene list,
    /// as the program starts.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataFolder;

        protected GameTest()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            EngineLoop.Reset(DataFolder);
            Scenes.RegisterAll();
            // The game's statics outlive the reset: they start as the program starts them.
            StaticInfoManager.DoCreateNewMap = false;
            StaticInfoManager.ClearInventoryAndEquipment = false;
            StaticInfoManager.IsOnRestSite = false;
            MapPlayerTracker.CurrentNodePoint = null;
            MapPlayerTracker.Instance = null;
        }

        protected static void Frames(int count)
        {
            EngineLoop.RunFrames(count);
        }

        protected static bool FramesUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                Frames(1);
            }
            return done();
        }

        /// <summary>
        /// Clicks the shown button of that name.
        /// </summary>
        protected static void Click(string button)
        {
            Press(GameObject.Find(button));
        }

        /// <summary>
        /// Clicks a button that the player sees, inside the next frame, as the program does.
        /// </summary>
        protected static void Press(GameObject button)
        {
            Assert.True(button != null && button.activeInHierarchy, (button != null ? button.name : "the button") + " is not shown");
            Program.InFrame(() => button.GetComponent<Button>().onClick.Invoke());
        }

        /// <summary>
        /// Clicks a unit, cell or map node inside the next frame: the mouse-down that Unity sends
        /// to the collider under the pointer.
        /// </summary>
        protected static void Click(Component target)
        {
            Program.InFrame(() => target.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver));
        }

        protected static LevelSelectionManager OpenMap()
        {
            SceneManager.LoadScene(Scenes.LevelSelection);
            Frames(1);
            return LevelSelectionManager.Instance;
        }

        /// <summary>
        /// A battle level loaded straight, showing its equip screen.
        /// </summary>
        protected static GuiController OpenBattle(string scene = "Level01_Minor")
        {
            SceneManager.LoadScene(scene);
            Frames(2);
            return GuiController.Instance;
        }

        protected static bool PlayersTurn(GuiController gui)
        {
            return gui.CellGrid.CurrentPlayer is HumanPlayer && !GameManager.Instance.IsEnemyTurn
                && gui.HudCanvas.gameObject.activeInHierarchy && !gui.TurnInfoFadeInCanvas.isActiveAndEnabled;
        }

        /// <summary>
        /// A minor level picked on the map and started from the equip screen, up to the player's
        /// first turn: the heroes stand on their start cells, the enemies have come, the HUD shows.
        /// What the player does on the equip screen first, if anything, is given.
        /// </summary>
        protected static GuiController StartBattle(Action<GuiController> equip = null)
        {
            OpenMap().MoveToRandomSceneByType(LevelType.MinorEnemy);
            Frames(3);
            if (equip != null)
            {
                equip(GuiController.Instance);
            }
            Click("StartBattle");
            var gui = GuiController.Instance;
            for (int i = 0; i < 60 && !gui.HudCanvas.gameObject.activeInHierarchy; i++)
            {
                Frames(30);
            }
            return gui;
        }

        /// <summary>
        /// The won level's reward screen, once the enemies have fled and the music and the fade
        /// have passed.
        /// </summary>
        protected static ELVABEX.RewardCanvas Win(GuiController gui)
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

        /// <summary>
        /// The hero, given the steps for it, walks to the cell as the player clicks it.
        /// </summary>
        protected static void WalkTo(Hero hero, Cell cell)
        {
            hero.MovementPoints = 30;
            Click(hero);
            Click(cell);
            Frames(5);
            Assert.True(FramesUntil(() => !hero.isMoving, 900));
        }

        /// <summary>
        /// The grid cell an object of the level stands on.
        /// </summary>
        protected static Cell CellUnder(Component c)
        {
            var at = c.transform.position;
            return GuiController.Instance.CellGrid.Cells.OrderBy(cell => Mathf.Abs(cell.transform.position.x - at.x) + Mathf.Abs(cell.transform.position.z - at.z)).First();
        }

        protected static T HeroOf<T>(GuiController gui) where T : Hero
        {
            return (T)gui.FetchAllHeroes().First(h => h is T);
        }

        public void Dispose()
        {
            EngineLoop.Reset(DataFolder);
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
