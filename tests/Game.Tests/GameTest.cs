using System;
using System.IO;
using Host;
using UnityEngine;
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

        public void Dispose()
        {
            EngineLoop.Reset(DataFolder);
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
