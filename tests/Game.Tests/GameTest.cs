using System;
using System.IO;
using System.Linq;
using ELVABEX;
using Host;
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
        /// Runs the action inside the next frame, as Unity delivers input.
        /// </summary>
        protected static void InFrame(Action action)
        {
            Action once = null;
            once = () =>
            {
                EngineLoop.PluginUpdate -= once;
                action();
            };
            EngineLoop.PluginUpdate += once;
            Frames(1);
        }

        /// <summary>
        /// Clicks the active button of that name inside the next frame.
        /// </summary>
        protected static void Click(string button)
        {
            InFrame(() => GameObject.Find(button).GetComponent<Button>().onClick.Invoke());
        }

        /// <summary>
        /// A minor level picked on the map and started from the equip screen, up to the player's
        /// first turn: the heroes stand on their start cells, the enemies have come, the HUD shows.
        /// </summary>
        protected static GuiController StartBattle()
        {
            SceneManager.LoadScene(1);
            Frames(1);
            LevelSelectionManager.Instance.MoveToRandomSceneByType(LevelType.MinorEnemy);
            Frames(3);
            Click("StartBattle");
            var gui = GuiController.Instance;
            for (int i = 0; i < 60 && !gui.HudCanvas.gameObject.activeInHierarchy; i++)
            {
                Frames(30);
            }
            return gui;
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
