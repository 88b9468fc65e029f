// Stand-in for DOTween (DG.Tweening): DOTween, Tween, Tweener, Sequence and the enums src/ names; tweens advance each frame on the engine clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast
    }

    public enum PathType
    {
        CatmullRom
    }

    public enum PathMode
    {
        Ignore,
        Full3D
    }

    public enum UpdateType
    {
        Fixed
    }

    public struct Color2
    {
        public Color ca;
        public Color cb;

        public Color2(Color ca, Color cb)
        {
            this.ca = ca;
            this.cb = cb;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.PluginUpdate += Update;
            EngineLoop.Resetting += () =>
            {
                s_tweens.ForEach(t => t.killed = true);
                s_tweens.Clear();
            };
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // Kills the running tweens of that target, without completing them.
        public static int Kill(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in s_tweens.ToArray())
            {
                if (!t.killed && Equals(t.target, targetOrId))
                {
                    Remove(t);
                    count++;
                }
            }
            return count;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            s_tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            tween.killed = true;
            s_tweens.Remove(tween);
        }

        internal static void Detach(Tween tween)
        {
            s_tweens.Remove(tween);
        }

        // Scaled time for every update type: SetUpdate(UpdateType.Fixed) moves on the same clock.
        static void Update()
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                if (t.killed)
                    continue;
                try
                {
                    if (t.TargetGone)
                    {
                        Remove(t);
                        continue;
                    }
                    t.elapsed += Time.deltaTime;
                    if (t.Goto(t.elapsed))
                        t.Finish();
                }
                catch (Exception e)
                {
                    Remove(t);
                    Debug.LogException(e);
                }
            }
        }
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Action onComplete;
        internal float elapsed;
        internal bool started;
        internal bool killed;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // A tween whose target was destroyed stops without callbacks.
        internal virtual bool TargetGone
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        // Captures the start value the first time the tween runs.
        internal abstract void Startup();

        // Sets the value at t between the start (0) and the end (1); incremental loops go past 1.
        internal abstract void Apply(float t);

        // Puts the tween at the given time since its start; true once its last loop has ended.
        internal bool Goto(float time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            bool end = time >= FullDuration;
            int loop = loops < 0 ? 0 : loops - 1;
            float p = 1f;
            if (!end && duration > 0f)
            {
                loop = (int)(time / duration);
                p = (time - loop * duration) / duration;
            }
            if (ease == Ease.OutQuad)
                p = p * (2f - p);
            Apply(loopType == LoopType.Incremental ? loop + p : loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - p : p);
            return end;
        }

        // Called once the end value is set: the tween is dropped and OnComplete runs.
        internal void Finish()
        {
            DOTween.Remove(this);
            if (onComplete != null)
                onComplete();
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> m_startup;
        Action<float> m_apply;
        internal bool lookAt;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            m_startup = startup;
        }

        internal override void Startup()
        {
            m_apply = m_startup();
        }

        internal override void Apply(float t)
        {
            m_apply(t);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override bool TargetGone
        {
            get { return m_items.Exists(i => i.Value.TargetGone); }
        }

        internal void AppendTween(Tween tween)
        {
            DOTween.Detach(tween);
            m_items.Add(new KeyValuePair<float, Tween>(duration, tween));
            duration += tween.FullDuration;
        }

        internal override void Startup()
        {
        }

        // Each nested tween plays once the sequence's time reaches its place.
        internal override void Apply(float t)
        {
            float time = t * duration;
            foreach (KeyValuePair<float, Tween> item in m_items)
            {
                if (time >= item.Key)
                    item.Value.Goto(time - item.Key);
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // src/ only names this namespace in a using; the internal class adds no public name.
    internal static class PluginsOptionsNamespace
    {
    }
}
