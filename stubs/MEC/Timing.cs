// Stand-in for MEC (More Effective Coroutines): Timing runs IEnumerator<float> coroutines on the engine's frame clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal readonly int Key;

        internal CoroutineHandle(int key)
        {
            Key = key;
        }

        public bool IsValid
        {
            get { return Key != 0; }
        }
    }

    public static class Timing
    {
        // A yielded value is the scaled time at which the coroutine resumes; a past one means the next frame.
        public const float WaitForOneFrame = float.NegativeInfinity;

        sealed class Routine
        {
            public int Key;
            public IEnumerator<float> Body;
            public float ResumeAt;
            public bool Done;
        }

        static readonly List<Routine> s_routines = new List<Routine>();
        static int s_nextKey;

        static Timing()
        {
            EngineLoop.PluginUpdate += Update;
            EngineLoop.Resetting += () =>
            {
                s_routines.ForEach(r => r.Done = true);
                s_routines.Clear();
            };
        }

        public static float WaitForSeconds(float waitTime)
        {
            return Time.time + waitTime;
        }

        // The first step runs at once, inside this call.
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            if (coroutine == null)
                return default;
            Routine routine = new Routine { Key = ++s_nextKey, Body = coroutine };
            s_routines.Add(routine);
            Step(routine);
            return new CoroutineHandle(routine.Key);
        }

        public static int KillCoroutines(CoroutineHandle handle)
        {
            return s_routines.RemoveAll(r => r.Key == handle.Key && (r.Done = true));
        }

        // Each running coroutine steps at most once a frame; those started during this pass wait for the next.
        static void Update()
        {
            float now = Time.time;
            foreach (Routine routine in s_routines.ToArray())
            {
                if (!routine.Done && routine.ResumeAt <= now + 1e-5f)
                    Step(routine);
            }
        }

        static void Step(Routine routine)
        {
            bool running;
            try
            {
                running = routine.Body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                running = false;
            }
            if (running)
                routine.ResumeAt = routine.Body.Current;
            else if (!routine.Done)
            {
                routine.Done = true;
                s_routines.Remove(routine);
            }
        }
    }
}

public static class MECExtensionMethods
{
    // The coroutine ends once the object is destroyed or inactive.
    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
    {
        while (gameObject != null && gameObject.activeInHierarchy && coroutine.MoveNext())
            yield return coroutine.Current;
    }
}
