// Stand-in for UnityEngine animation: Animator, Animation, AnimationClip, AnimationEvent, RuntimeAnimatorController,
// AnimatorControllerParameter(Type) and AnimatorClipInfo. Nothing moves; a clip that plays sends its AnimationEvents
// as messages to the object at their time. An Animator's parameters are its controller's clip names, as triggers;
// SetTrigger starts the clip of that name, which then holds its last frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Trigger = 9
    }

    public sealed class AnimatorControllerParameter
    {
        public string name { get; set; }

        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip)
        {
            this.clip = clip;
        }

        /// <summary>
        /// Unity's AnimatorClipInfo also gives the clip's blend weight; only the clip is carried
        /// here.
        /// </summary>
        public AnimationClip clip { get; private set; }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";

        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

        // Settable here (Unity reads it from the clip data).
        public float length { get; set; }

        public AnimationEvent[] events
        {
            get { return m_events.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_events.Add(evt);
        }
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// Settable here so a controller can be filled in code; in Unity this list is read-only and
        /// comes from the controller asset.
        /// </summary>
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> s_animators = new List<Animator>();
        internal static readonly List<Animation> s_animations = new List<Animation>();
        private RuntimeAnimatorController m_controller;
        internal AnimationClip m_clip;
        internal float m_time;
        internal AnimationEvent[] m_pending;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_controller; }
            set
            {
                m_controller = value;
                m_clip = null;
                m_pending = null;
            }
        }

        /// <summary>
        /// Rebuilt on each read with one Trigger per distinct clip name, so two clips with the same
        /// name give one parameter; Unity lists the parameters defined in the controller instead.
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
                foreach (AnimationClip c in Clips())
                {
                    if (!list.Exists(p => p.name == c.name))
                    {
                        list.Add(new AnimatorControllerParameter { name = c.name, type = AnimatorControllerParameterType.Trigger });
                    }
                }
                return list.ToArray();
            }
        }

        private AnimationClip[] Clips()
        {
            return m_controller != null && m_controller.animationClips != null ? m_controller.animationClips : new AnimationClip[0];
        }

        /// <summary>
        /// Unity only sets a trigger for the controller's transitions to act on. Here a matching
        /// clip starts at once from time 0 and drops the unsent events of any clip in play; a name
        /// with no clip changes nothing.
        /// </summary>
        public void SetTrigger(string name)
        {
            foreach (AnimationClip c in Clips())
            {
                if (c != null && c.name == name)
                {
                    m_clip = c;
                    m_time = 0f;
                    m_pending = Events(c);
                    return;
                }
            }
        }

        // The clip playing or last played; before any, the controller's first clip (its default state).
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip c = m_clip;
            if (c == null)
            {
                AnimationClip[] clips = Clips();
                c = clips.Length > 0 ? clips[0] : null;
            }
            return c == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo(c) };
        }

        // The clip's events in order of time, to be sent as the clip plays.
        internal static AnimationEvent[] Events(AnimationClip clip)
        {
            List<AnimationEvent> list = new List<AnimationEvent>(clip.events);
            list.Sort((a, b) => a.time.CompareTo(b.time));
            return list.ToArray();
        }

        // Advances one player and sends the events whose time has come.
        internal static void Advance(Behaviour owner, float dt, ref float time, ref AnimationEvent[] pending)
        {
            if (pending == null || pending.Length == 0 || owner.m_destroyed || !owner.isActiveAndEnabled)
            {
                return;
            }
            time += dt;
            int n = 0;
            while (n < pending.Length && pending[n].time <= time)
            {
                n++;
            }
            if (n == 0)
            {
                return;
            }
            AnimationEvent[] due = new AnimationEvent[n];
            Array.Copy(pending, due, n);
            AnimationEvent[] rest = new AnimationEvent[pending.Length - n];
            Array.Copy(pending, n, rest, 0, rest.Length);
            pending = rest;
            // Each event is sent once per play, so unlike a looping clip in Unity, nothing is sent
            // again after the last event.
            foreach (AnimationEvent e in due)
            {
                Fire(owner.gameObject, e);
            }
        }

        private static void Fire(GameObject go, AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                MethodInfo m = mb == null || mb.m_destroyed ? null : EngineLoop.FindMethod(mb.GetType(), e.functionName);
                if (m == null)
                {
                    continue;
                }
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    Type t = ps[0].ParameterType;
                    // The clips' events carry no parameter: a receiver that takes one gets its empty value.
                    arg = t == typeof(AnimationEvent) ? e : t == typeof(string) ? "" : t.IsValueType ? Activator.CreateInstance(t) : null;
                }
                EngineLoop.Invoke(mb, m, arg);
            }
            if (!received)
            {
                Debug.LogError("'" + go.name + "' AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
            }
        }

        internal static void StepAll(float dt)
        {
            s_animators.RemoveAll(a => a.m_destroyed);
            s_animations.RemoveAll(a => a.m_destroyed);
            foreach (Animator a in s_animators.ToArray())
            {
                Advance(a, dt, ref a.m_time, ref a.m_pending);
            }
            foreach (Animation a in s_animations.ToArray())
            {
                Advance(a, dt, ref a.m_time, ref a.m_pending);
            }
        }

        internal static void ResetState()
        {
            s_animators.Clear();
            s_animations.Clear();
        }
    }

    // Legacy animation component: Play() plays its clip, Play(name) plays it when the name matches.
    public sealed class Animation : Behaviour
    {
        internal float m_time;
        internal AnimationEvent[] m_pending;

        public AnimationClip clip { get; set; }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            m_time = 0f;
            m_pending = Animator.Events(clip);
            return true;
        }

        public bool Play(string animation)
        {
            return clip != null && clip.name == animation && Play();
        }
    }
}
