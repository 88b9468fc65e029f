// Stand-in for TigerForge Easy Event Manager: a static map from event name to listeners, emitted synchronously in order.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TigerForge
{
    public static class EventManager
    {
        static readonly Dictionary<string, List<UnityAction>> s_listeners = new Dictionary<string, List<UnityAction>>();

        static EventManager()
        {
            EngineLoop.Resetting += s_listeners.Clear;
        }

        public static void StartListening(string eventName, UnityAction listener)
        {
            if (!s_listeners.TryGetValue(eventName, out List<UnityAction> list))
                s_listeners[eventName] = list = new List<UnityAction>();
            list.Add(listener);
        }

        public static void StopListening(string eventName, UnityAction listener)
        {
            if (s_listeners.TryGetValue(eventName, out List<UnityAction> list))
                list.Remove(listener);
        }

        public static void EmitEvent(string eventName)
        {
            if (!s_listeners.TryGetValue(eventName, out List<UnityAction> list))
                return;
            // A copy, so listeners may start or stop listening while the event runs. Listeners
            // whose object was destroyed (e.g. by a scene load) are dropped instead of called.
            foreach (UnityAction listener in list.ToArray())
            {
                Object owner = listener.Target as Object;
                if (!ReferenceEquals(owner, null) && owner == null)
                    list.Remove(listener);
                else
                    listener();
            }
        }
    }
}
