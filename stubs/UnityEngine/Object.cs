// Stand-in for UnityEngine.Object, HideFlags and ScriptableObject: names, fake null, cloning, destruction, lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1
    }

    public class Object
    {
        private static int s_nextId;
        internal int m_id = ++s_nextId;
        internal bool m_destroyed;
        private string m_name = "";

        public string name
        {
            get { return this is Component c && c.m_gameObject != null ? c.m_gameObject.name : m_name; }
            set
            {
                if (this is Component c && c.m_gameObject != null)
                {
                    c.m_gameObject.name = value;
                }
                else
                {
                    m_name = value;
                }
            }
        }

        public HideFlags hideFlags { get; set; }

        public override int GetHashCode()
        {
            return m_id;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override string ToString()
        {
            return m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn)
            {
                return xn && yn;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj))
            {
                return;
            }
            float due = Time.time + t;
            for (int i = 0; i < EngineLoop.s_destroyQueue.Count; i++)
            {
                if (ReferenceEquals(EngineLoop.s_destroyQueue[i].Key, obj))
                {
                    if (EngineLoop.s_destroyQueue[i].Value <= due)
                    {
                        return;
                    }
                    EngineLoop.s_destroyQueue.RemoveAt(i);
                    break;
                }
            }
            EngineLoop.s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, due));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.Root.gameObject.SetSceneTree(SceneManagement.SceneManager.DontDestroyHandle);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindAll(type, false).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindAll(typeof(T), false).Cast<T>().ToArray();
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in EngineLoop.s_objects.ToArray())
            {
                if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        // Deep copy of the whole hierarchy; references into the original hierarchy point at the copies.
        private static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                CopyFields(original, copy, original.GetType(), typeof(Object), new Dictionary<Object, Object>());
                copy.m_id = ++s_nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            EngineLoop.Suspend();
            try
            {
                GameObject root = CloneTree(srcGo, null, map);
                root.name = srcGo.name + "(Clone)";
                root.transform.position = position ?? srcGo.transform.position;
                root.transform.rotation = rotation ?? srcGo.transform.rotation;
                foreach (KeyValuePair<Object, Object> p in map)
                {
                    if (p.Key is Component && !(p.Key is Transform))
                    {
                        CopyFields(p.Key, p.Value, p.Key.GetType(), null, map);
                    }
                }
                List<GameObject> tree = new List<GameObject>();
                root.Collect(tree, true);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        EngineLoop.Activate(c);
                    }
                }
                return map[original];
            }
            finally
            {
                EngineLoop.Resume();
            }
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.transform.GetType());
            map[src] = go;
            go.tag = src.tag;
            go.m_activeSelf = src.m_activeSelf;
            Transform t = go.transform, st = src.transform;
            map[st] = t;
            if (parent != null)
            {
                t.m_parent = parent;
                parent.m_children.Add(t);
            }
            CopyFields(st, t, st.GetType(), typeof(Component), map);
            t.m_parent = parent;
            t.m_children = new List<Transform>();
            foreach (Component c in src.m_components)
            {
                if (!(c is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.m_gameObject = go;
                    go.m_components.Add(copy);
                    go.Registered(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in st.m_children)
            {
                CloneTree(child.gameObject, t, map);
            }
            return go;
        }

        private static readonly Type[] s_engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        private static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                if (stop == null && Array.IndexOf(s_engineBases, t) >= 0)
                {
                    continue;
                }
                // Private fields without SerializeField are copied too in this stub, unlike
                // Unity's Instantiate, which copies only serialized fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.Name == "m_id")
                    {
                        continue;
                    }
                    object v = f.GetValue(src);
                    if (v != null && !(v is Object) && !(v is string) && !f.FieldType.IsValueType && !Copyable(v.GetType()))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(v, map));
                }
            }
            if (src is Behaviour b)
            {
                ((Behaviour)dst).m_enabled = b.m_enabled;
            }
        }

        private static bool Copyable(Type t)
        {
            return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || IsSerializableClass(t);
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string)
            {
                return v;
            }
            Object mapped;
            if (v is Object o)
            {
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Delegate d = v as Delegate;
            if (d != null && d.Target is Object target && d.GetInvocationList().Length == 1 && map.TryGetValue(target, out mapped))
            {
                // A listener on an object of the cloned hierarchy calls the clone's counterpart.
                return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
            }
            Type t = v.GetType();
            if (t.IsValueType)
            {
                return v;
            }
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list)
                {
                    copy.Add(CopyValue(e, map));
                }
                return copy;
            }
            if (IsSerializableClass(t))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                {
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : CopyValue(f.GetValue(v), map));
                    }
                }
                return copy;
            }
            return v;
        }

        // A plain [Serializable] class such as a game data class or a UnityEvent (not a Unity object, not a system type).
        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly
                && !t.Assembly.GetName().Name.StartsWith("System") && !t.Assembly.GetName().Name.StartsWith("Newtonsoft");
        }

        // Serialized fields as Unity's deserializer leaves them: no null list, array, string or [Serializable] class
        // (UnityEvent included); references to Unity objects stay null.
        internal static void InitSerializedFields(object target, int depth)
        {
            if (depth > 7)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly
                        || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(target) != null)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string))
                    {
                        v = "";
                    }
                    else if (ft.IsArray && ft.GetArrayRank() == 1)
                    {
                        v = Array.CreateInstance(ft.GetElementType(), 0);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        v = Activator.CreateInstance(ft);
                    }
                    else if (IsSerializableClass(ft))
                    {
                        v = ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                            ? Activator.CreateInstance(ft, true) : RuntimeHelpers.GetUninitializedObject(ft);
                        InitSerializedFields(v, depth + 1);
                    }
                    if (v != null)
                    {
                        f.SetValue(target, v);
                    }
                }
            }
        }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
            InitSerializedFields(this, 0);
        }
    }
}
