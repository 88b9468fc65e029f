// Stand-in for Surge (Pixelplacement) Singleton<T>: Instance is the latest awake, not destroyed instance of T, else null.
using System.Collections.Generic;
using UnityEngine;

namespace Pixelplacement
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        // Instances in order of creation. Surge registers one in an Awake that runs before the
        // scene's other scripts, so an instance counts as soon as its Awake is due.
        static readonly List<Singleton<T>> s_instances = new List<Singleton<T>>();

        static Singleton()
        {
            EngineLoop.Resetting += s_instances.Clear;
        }

        protected Singleton()
        {
            s_instances.Add(this);
        }

        public static T Instance
        {
            get
            {
                for (int i = s_instances.Count - 1; i >= 0; i--)
                {
                    Singleton<T> s = s_instances[i];
                    if (s.m_destroyed)
                        s_instances.RemoveAt(i);
                    else if (s.m_awoken || EngineLoop.s_pendingAwake.Contains(s))
                        return s as T;
                }
                return null;
            }
        }
    }
}

namespace Pixelplacement.TweenSystem
{
    // src/ only names this namespace in a using; the internal class adds no public name.
    internal static class TweenSystemNamespace
    {
    }
}

namespace Pixelplacement.TextEffects
{
    // src/ only names this namespace in a using; the internal class adds no public name.
    internal static class TextEffectsNamespace
    {
    }
}
