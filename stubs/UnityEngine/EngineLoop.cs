// Stand-in for the Unity player loop: not a Unity type. The host runs frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame hands this fixed step to Time.Advance, so the clock moves the same amount
        /// each frame; in Unity the frame delta is measured from real elapsed time.
        /// </summary>
        const float FrameDeltaTime = 1f / 30f;
        public static event Action PluginUpdate;
        public static event Action Resetting;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static int s_frame;
        internal static bool s_inFrame;
        internal static int s_suspendAwake;
        internal static readonly List<Component> s_pendingAwake = new List<Component>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        private static void RunFrame()
        {
            s_inFrame = true;
            try
            {
                s_frame++;
                Time.Advance(FrameDeltaTime);
                Input.BeginFrame();
                s_behaviours.RemoveAll(b => b.m_destroyed);
                MonoBehaviour[] all = s_behaviours.ToArray();
                foreach (MonoBehaviour b in all)
                {
                    if (!b.m_started && b.m_awoken && !b.m_destroyed && b.isActiveAndEnabled)
                    {
                        b.m_started = true;
                        object r = Send(b, "Start");
                        if (r is IEnumerator e)
                        {
                            b.StartCoroutine(e);
                        }
                    }
                }
                if (Time.deltaTime > 0f)
                {
                    // Physics runs on fixed steps, which a time scale of 0 stops.
                    Physics.Step();
                }
                Call(all, "Update");
                StepCoroutines();
                foreach (Action a in PluginUpdate?.GetInvocationList() ?? new Delegate[0])
                {
                    try
                    {
                        a();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                Animator.StepAll(Time.deltaTime);
                Call(all, "LateUpdate");
                ProcessDestroyQueue();
                SceneManager.ProcessPending();
                Application.ProcessQuit();
            }
            finally
            {
                s_inFrame = false;
            }
        }

        public static void Reset(string dataFolder)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_destroyQueue.Clear();
            s_pendingAwake.Clear();
            s_suspendAwake = 0;
            s_frame = 0;
            Time.ResetClock();
            Input.ResetState();
            Physics.ResetState();
            Animator.ResetState();
            SceneManager.ResetState();
            Application.ResetState(dataFolder);
            PlayerPrefs.Load();
            Resetting?.Invoke();
        }

        private static void Call(MonoBehaviour[] all, string message)
        {
            foreach (MonoBehaviour b in all)
            {
                if (b.m_started && !b.m_destroyed && b.isActiveAndEnabled)
                {
                    Send(b, message);
                }
            }
        }

        // Coroutines resume after Update.
        private static void StepCoroutines()
        {
            s_coroutines.RemoveAll(c => c.m_done);
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done)
                {
                    continue;
                }
                if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy)
                {
                    c.m_done = true;
                    continue;
                }
                if (c.m_readyFrame > s_frame || Time.time < c.m_readyTime
                    || (c.m_waitFor != null && !c.m_waitFor.m_done))
                {
                    continue;
                }
                c.Step();
            }
        }

        private static void ProcessDestroyQueue()
        {
            for (int i = 0; i < s_destroyQueue.Count; i++)
            {
                KeyValuePair<Object, float> p = s_destroyQueue[i];
                if (p.Value <= Time.time)
                {
                    s_destroyQueue.RemoveAt(i--);
                    DestroyNow(p.Key);
                }
            }
        }

        // Immediate destruction: OnDisable, OnDestroy, detach, then the object compares equal to null.
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                go.Collect(tree, true);
                if (go.activeInHierarchy)
                {
                    foreach (GameObject g in tree)
                    {
                        g.Deactivated();
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_awoken)
                        {
                            Send(mb, "OnDestroy");
                        }
                    }
                }
                Transform parent = go.transform.parent;
                if (parent != null)
                {
                    parent.m_children.Remove(go.transform);
                    go.transform.m_parent = null;
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components)
                    {
                        c.m_destroyed = true;
                    }
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform, or a component with no owner object, returns silently
                // here; Unity also refuses to destroy a Transform, but it logs an error saying so.
                if (comp is Transform || comp.m_gameObject == null)
                {
                    return;
                }
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    mb.SendDisable();
                    mb.StopOwnCoroutines();
                    if (mb.m_awoken)
                    {
                        Send(mb, "OnDestroy");
                    }
                }
                comp.m_gameObject.m_components.Remove(comp);
            }
            obj.m_destroyed = true;
        }

        // Awake then OnEnable for the components of an object that is active in the hierarchy.
        internal static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb.m_awoken)
            {
                if (s_suspendAwake > 0)
                {
                    if (!s_pendingAwake.Contains(c))
                    {
                        s_pendingAwake.Add(c);
                    }
                    return;
                }
                mb.m_awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_enabledCalled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_enabledCalled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Suspend()
        {
            s_suspendAwake++;
        }

        internal static void Resume()
        {
            if (--s_suspendAwake > 0)
            {
                return;
            }
            // Components stay listed until all are done: a script whose Awake is due still counts as pending.
            for (int i = 0; i < s_pendingAwake.Count; i++)
            {
                Activate(s_pendingAwake[i]);
            }
            s_pendingAwake.Clear();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        if (found == null || m.GetParameters().Length == 0)
                        {
                            found = m;
                        }
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        // Calls a message by name (public or private); an exception is logged as Unity does.
        internal static object Send(MonoBehaviour target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return null;
            }
            return Invoke(target, m, arg);
        }

        internal static object Invoke(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { arg };
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
            {
                return null;
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static string DefaultDataFolder()
        {
            return Path.Combine(Path.GetTempPath(), "UnityStandIn");
        }
    }
}
