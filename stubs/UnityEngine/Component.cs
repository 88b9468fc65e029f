// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and the coroutine types (Coroutine, WaitForSeconds,
// WaitUntil).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        /// <summary>
        /// Read-only here; Unity's Component.tag can also be set.
        /// </summary>
        public string tag
        {
            get { return m_gameObject.tag; }
        }

        public bool CompareTag(string tag)
        {
            return m_gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return m_gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null || m_gameObject == null || m_destroyed)
                {
                    return;
                }
                if (value)
                {
                    EngineLoop.Activate(mb);
                }
                else
                {
                    mb.SendDisable();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_enabledCalled;
        internal bool m_started;

        public MonoBehaviour()
        {
            InitSerializedFields(this, 0);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                c.m_done = true;
                return c;
            }
            EngineLoop.s_coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName);
            IEnumerator routine = m == null ? null : EngineLoop.Invoke(this, m, null) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine(routine);
        }

        // OnDisable, once, for a script that got OnEnable.
        internal void SendDisable()
        {
            if (m_enabledCalled)
            {
                m_enabledCalled = false;
                EngineLoop.Send(this, "OnDisable");
            }
        }

        internal void StopOwnCoroutines()
        {
            foreach (Coroutine c in EngineLoop.s_coroutines)
            {
                if (c.m_owner == this)
                {
                    c.m_done = true;
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal int m_readyFrame;
        internal float m_readyTime;
        internal Coroutine m_waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Step()
        {
            m_readyFrame = 0;
            m_readyTime = 0f;
            m_waitFor = null;
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_done = true;
                    return;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    m_done = m_stack.Count == 0;
                    continue;
                }
                object cur = top.Current;
                if (cur is WaitForSeconds w)
                {
                    m_readyTime = Time.time + w.m_Seconds;
                    m_readyFrame = EngineLoop.s_frame + 1;
                }
                else if (cur is Coroutine c)
                {
                    m_waitFor = c;
                }
                else if (cur is IEnumerator e)
                {
                    m_stack.Push(e);
                    continue;
                }
                else
                {
                    // Any other value, null included, resumes on the next frame. In Unity, some
                    // yield objects act otherwise, such as WaitForEndOfFrame, which resumes later
                    // in the same frame; here they also wait one frame.
                    m_readyFrame = EngineLoop.s_frame + 1;
                }
                return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    // Runs as a nested routine: it yields each frame while the predicate is false.
    public sealed class WaitUntil : IEnumerator
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !m_Predicate();
        }

        public void Reset()
        {
        }
    }
}
