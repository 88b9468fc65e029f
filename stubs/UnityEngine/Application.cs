// Stand-in for UnityEngine.Application, PlayerPrefs, Resources, Screen, Resolution, Cursor and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_dataPath;
        private static bool s_quitSent;

        // Host extra (not Unity): set by Quit(); the host stops its loop when it sees it.
        public static bool QuitRequested { get; private set; }

        public static string persistentDataPath
        {
            get
            {
                if (s_dataPath == null)
                {
                    s_dataPath = EngineLoop.DefaultDataFolder();
                    Directory.CreateDirectory(s_dataPath);
                }
                return s_dataPath;
            }
        }

        public static void OpenURL(string url)
        {
            // Only logs the address; Unity opens it in the system browser.
            Debug.Log("OpenURL: " + url);
        }

        // Unity quits after the current frame and sends OnApplicationQuit to every script first.
        public static void Quit()
        {
            QuitRequested = true;
            if (!EngineLoop.s_inFrame)
            {
                ProcessQuit();
            }
        }

        internal static void ProcessQuit()
        {
            if (!QuitRequested || s_quitSent)
            {
                return;
            }
            s_quitSent = true;
            foreach (MonoBehaviour b in EngineLoop.s_behaviours.ToArray())
            {
                if (!b.m_destroyed && b.gameObject.activeInHierarchy)
                {
                    EngineLoop.Send(b, "OnApplicationQuit");
                }
            }
        }

        internal static void ResetState(string dataFolder)
        {
            s_dataPath = dataFolder ?? EngineLoop.DefaultDataFolder();
            Directory.CreateDirectory(s_dataPath);
            QuitRequested = false;
            s_quitSent = false;
        }
    }

    // Kept as JSON in PlayerPrefs.json under persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Load()
        {
            string path = FilePath;
            s_values = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
                : new Dictionary<string, object>();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            if (s_values == null)
            {
                Load();
            }
            object v;
            return s_values.TryGetValue(key, out v) && v is long l ? (int)l : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            if (s_values == null)
            {
                Load();
            }
            s_values[key] = (long)value;
            Save();
        }

        public static void Save()
        {
            if (s_values != null)
            {
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_values));
            }
        }
    }

    public static class Resources
    {
        // No asset is bundled: Load finds nothing, as for a missing path.
        public static T Load<T>(string path) where T : Object
        {
            return null;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.FindAll(typeof(T), true).Cast<T>().ToArray();
        }
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public static class Screen
    {
        private static Resolution s_current = new Resolution { width = 1920, height = 1080 };

        public static int width
        {
            get { return s_current.width; }
        }

        public static int height
        {
            get { return s_current.height; }
        }

        public static bool fullScreen { get; set; } = true;

        public static Resolution currentResolution
        {
            get { return s_current; }
        }

        public static Resolution[] resolutions
        {
            // A fixed pair of modes, not the display's real list as in Unity.
            get { return new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } }; }
        }

        /// <summary>
        /// Takes effect at once, so width and height change straight away; Unity applies a new
        /// resolution at the end of the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_current = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The level is ignored; Unity switches the quality settings.
        /// </summary>
        public static void SetQualityLevel(int index)
        {
        }
    }
}
