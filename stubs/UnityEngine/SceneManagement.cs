// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, SceneUtility).
// The host registers the build's scene list with a builder for each scene (RegisterScene/ClearScenes are host extras).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unity's Scene also defines == and != on the handle; this stub does not, so two scenes
    /// compare only through the field-wise Equals of a struct.
    /// </summary>
    public struct Scene
    {
        private readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int buildIndex
        {
            get { return SceneManager.IndexOf(m_Handle); }
        }

        public string name
        {
            get
            {
                if (m_Handle == SceneManager.DontDestroyHandle)
                {
                    return "DontDestroyOnLoad";
                }
                int i = buildIndex;
                return Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i));
            }
        }

        public bool IsValid()
        {
            return m_Handle != 0;
        }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < SceneManager.s_paths.Count ? SceneManager.s_paths[buildIndex] : "";
        }
    }

    public class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        internal static readonly List<string> s_paths = new List<string>();
        private static readonly List<Action> s_builders = new List<Action>();
        private static readonly Dictionary<int, int> s_indexOfHandle = new Dictionary<int, int>();
        private static int s_nextHandle = 1;
        internal static int s_active = 1;
        private static int s_building;
        private static int s_pending = -1;

        // Host extra (not Unity): appends a scene to the build list; its name is the file name without extension.
        public static void RegisterScene(string path, Action build)
        {
            s_paths.Add(path);
            s_builders.Add(build);
        }

        // Host extra (not Unity): empties the build list.
        public static void ClearScenes()
        {
            s_paths.Clear();
            s_builders.Clear();
        }

        public static int sceneCountInBuildSettings
        {
            get { return s_paths.Count; }
        }

        internal static int CurrentHandle
        {
            get { return s_building != 0 ? s_building : s_active; }
        }

        internal static int IndexOf(int handle)
        {
            int i;
            return s_indexOfHandle.TryGetValue(handle, out i) ? i : -1;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_active);
        }

        public static Scene GetSceneAt(int index)
        {
            // Only one loaded scene is modelled: index 0 gives the active scene and any other
            // index a Scene with handle 0 that IsValid rejects, where Unity, with scenes loaded
            // additively, returns the scene at that index.
            return index == 0 ? new Scene(s_active) : new Scene(0);
        }

        public static void LoadScene(string sceneName)
        {
            Request(Find(sceneName), sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Request(sceneBuildIndex, sceneBuildIndex.ToString());
        }

        private static int Find(string sceneName)
        {
            for (int i = 0; i < s_paths.Count; i++)
            {
                if (s_paths[i] == sceneName || Path.GetFileNameWithoutExtension(s_paths[i]) == sceneName)
                {
                    return i;
                }
            }
            return -1;
        }

        // Outside a frame the load happens at once; during a frame, at its end (Unity loads on the next frame).
        private static void Request(int index, string label)
        {
            if (index < 0 || index >= s_paths.Count)
            {
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings");
            }
            else if (EngineLoop.s_inFrame || s_building != 0)
            {
                s_pending = index;
            }
            else
            {
                Load(index);
            }
        }

        internal static void ProcessPending()
        {
            if (s_pending < 0)
            {
                return;
            }
            int index = s_pending;
            s_pending = -1;
            Load(index);
        }

        // Destroys what is not DontDestroyOnLoad, builds the scene, makes it active and wakes its objects.
        private static void Load(int index)
        {
            foreach (GameObject go in EngineLoop.s_objects.ToArray())
            {
                if (go.transform.parent == null && go.m_scene != DontDestroyHandle)
                {
                    EngineLoop.DestroyNow(go);
                }
            }
            EngineLoop.s_destroyQueue.RemoveAll(p => p.Key.m_destroyed);
            int handle = ++s_nextHandle;
            s_indexOfHandle[handle] = index;
            s_building = handle;
            EngineLoop.Suspend();
            try
            {
                if (s_builders[index] != null)
                {
                    s_builders[index]();
                }
            }
            finally
            {
                s_building = 0;
                s_active = handle;
                EngineLoop.Resume();
            }
            if (s_pending >= 0 && !EngineLoop.s_inFrame)
            {
                ProcessPending();
            }
        }

        internal static void ResetState()
        {
            s_active = ++s_nextHandle;
            s_building = 0;
            s_pending = -1;
        }
    }
}
