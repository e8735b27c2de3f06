// Stand-in for UnityEngine.GameObject and Component: activation, components, children, Find, and the
// life-cycle messages Unity sends when an object is added, activated, deactivated or destroyed.
// Every stand-in GameObject carries a RectTransform (a Transform with sizeDelta and anchoredPosition).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroy;
        readonly Transform m_Transform;
        /// <summary>
        /// A plain field here, so any int is kept, whereas Unity rejects a layer outside 0 to 31
        /// with an error.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag that is not defined in the
        /// project's tag settings is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
            Host.Roots.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool detached)
        {
            this.name = name;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed)
                {
                    return false;
                }
                Transform parent = m_Transform.m_Parent;
                return parent != null ? parent.gameObject.activeInHierarchy : !m_IsAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 != null && GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Host.Behaviours.Add(mb);
                Refresh(mb);
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        internal List<Component> GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list;
        }

        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    list.Add(c);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Collect(child.gameObject, type, includeInactive, list);
            }
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>The first active object of that name, at any depth.</summary>
        public static GameObject Find(string name)
        {
            // Names are compared whole: unlike Unity's Find, a path such as "Parent/Child" is not
            // split into levels, so it matches only an object whose own name is that exact string.
            foreach (GameObject root in Host.Roots.ToArray())
            {
                foreach (Component t in root.GetComponentsInChildren(typeof(Transform), false))
                {
                    if (t.gameObject.name == name)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        internal void MakeAsset()
        {
            Transform root = m_Transform.root;
            if (root != m_Transform)
            {
                return;
            }
            Host.Roots.Remove(this);
            m_IsAsset = true;
            RefreshTree(this);
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
            {
                return;
            }
            Transform parent = m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(m_Transform);
            }
            else
            {
                Host.Roots.Remove(this);
            }
            DestroyTree(this);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                c.DestroyComponent();
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.m_Destroyed = true;
        }

        /// <summary>Sends Awake, OnEnable and OnDisable to the behaviours of a tree whose activation may have changed.</summary>
        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Refresh(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null)
            {
                return;
            }
            bool active = mb.m_GameObject.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Host.Call(mb, "Awake");
                if (mb.m_Destroyed)
                {
                    return;
                }
            }
            bool enable = mb.m_GameObject.activeInHierarchy && mb.enabled && mb.m_Awoken;
            if (enable && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Host.Call(mb, "OnEnable");
            }
            else if (!enable && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Host.Call(mb, "OnDisable");
            }
            if (!mb.m_GameObject.activeInHierarchy)
            {
                mb.StopAllCoroutines();
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject != null ? m_GameObject.transform : null; }
        }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set
            {
                if (m_GameObject != null)
                {
                    m_GameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        internal override void DestroyNow()
        {
            // A Transform is never destroyed on its own; Unity refuses this too, but it logs an
            // error, whereas here the call returns silently.
            if (m_Destroyed || this is Transform)
            {
                return;
            }
            DestroyComponent();
            if (m_GameObject != null)
            {
                m_GameObject.m_Components.Remove(this);
            }
        }

        internal virtual void DestroyComponent()
        {
            m_Destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null)
                {
                    GameObject.Refresh(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_GameObject != null && m_GameObject.activeInHierarchy && m_Enabled; }
        }
    }
}
