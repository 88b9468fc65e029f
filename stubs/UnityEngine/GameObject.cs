// Stand-in for UnityEngine.GameObject and SendMessageOptions: components, activation, tags, scene lookup, messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal int m_scene;
        private Transform m_transform;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform))
        {
        }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            m_scene = SceneManager.CurrentHandle;
            m_transform = (Transform)Activator.CreateInstance(transformType, true);
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineLoop.s_objects.Add(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is stored here; Unity rejects a tag that is not defined in the project's
            // tag list and reports an error instead.
            set { m_tag = value; }
        }

        public Scene scene
        {
            get { return new Scene(m_scene); }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active
        {
            // Getter only in this stub; Unity's obsolete active property can also be set.
            get { return activeInHierarchy; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return !m_destroyed;
            }
        }

        /// <summary>
        /// Plain string comparison, so an undefined tag just gives false; Unity logs an error when
        /// the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public void SetActive(bool value)
        {
            if (value == m_activeSelf || m_destroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_activeSelf = value;
            ActivationChanged(before);
        }

        // Sends OnEnable/Awake or OnDisable through the part of the tree whose activity changed.
        internal void ActivationChanged(bool before)
        {
            bool after = activeInHierarchy;
            if (before == after)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Collect(tree, false);
            foreach (GameObject g in tree)
            {
                if (after)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        EngineLoop.Activate(c);
                    }
                }
                else
                {
                    g.Deactivated();
                }
            }
        }

        internal void Deactivated()
        {
            foreach (Component c in m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.SendDisable();
                    mb.StopOwnCoroutines();
                }
            }
        }

        // Depth first, self first; without includeInactive, child subtrees switched off by themselves are skipped.
        internal void Collect(List<GameObject> list, bool includeInactive)
        {
            list.Add(this);
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (includeInactive || child.m_gameObject.m_activeSelf)
                {
                    child.m_gameObject.Collect(list, includeInactive);
                }
            }
        }

        internal void SetSceneTree(int handle)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(tree, true);
            foreach (GameObject g in tree)
            {
                g.m_scene = handle;
            }
        }

        internal void Registered(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                EngineLoop.s_behaviours.Add(mb);
            }
            else if (c is Collider col)
            {
                Physics.s_colliders.Add(col);
            }
            else if (c is Animator an)
            {
                Animator.s_animators.Add(an);
            }
            else if (c is Animation anim)
            {
                Animator.s_animations.Add(anim);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // Only the first type named by each RequireComponent is added here; Unity's attribute
            // can name up to three types and adds each missing one.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract)
                {
                    AddComponent(req.m_Type0);
                }
            }
            // DisallowMultipleComponent is not checked, so a second copy of such a component is
            // always added here; Unity refuses to add it.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            if (c is Transform t)
            {
                // A RectTransform replaces the plain Transform, keeping place and hierarchy.
                Transform old = m_transform;
                t.CopyFrom(old);
                int i = m_components.IndexOf(old);
                m_components[i] = t;
                if (old.m_parent != null)
                {
                    old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = t;
                }
                foreach (Transform child in t.m_children)
                {
                    child.m_parent = t;
                }
                old.m_destroyed = true;
                m_transform = t;
                return t;
            }
            m_components.Add(c);
            Registered(c);
            EngineLoop.Activate(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            if (includeInactive || activeInHierarchy)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(tree, includeInactive);
                foreach (GameObject g in tree)
                {
                    found.AddRange(g.GetComponents(typeof(T)));
                }
            }
            return found.Cast<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // The activity of the objects on the way up is not checked, so a component on an
            // inactive parent is still returned; Unity's overload without includeInactive skips
            // inactive objects.
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                Component c = t.m_gameObject.GetComponent(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.s_objects)
            {
                // Only the object's own name is compared, so a path such as "Parent/Child" matches
                // nothing here; Unity's Find also accepts hierarchy paths.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// An undefined tag just gives an empty array here, and null from FindGameObjectWithTag;
        /// Unity throws an exception for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in EngineLoop.s_objects)
            {
                if (go.m_tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method on every script of this object (public or private, disabled scripts too).
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in m_components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_destroyed)
                    {
                        MethodInfo m = EngineLoop.FindMethod(mb.GetType(), methodName);
                        if (m != null)
                        {
                            received = true;
                            EngineLoop.Invoke(mb, m, value);
                        }
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
