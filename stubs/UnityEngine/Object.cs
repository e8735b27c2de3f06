// Stand-in for UnityEngine.Object: Unity's null rules for destroyed objects, Instantiate (a deep copy
// of a GameObject tree with its components, inner references pointing at the copies), Destroy at the end
// of the frame, DontDestroyOnLoad and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        internal bool m_Destroyed;
        internal bool m_DestroyPending;
        string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        /// <summary>
        /// Unity's Object hashes by its instance ID and also offers GetInstanceID; here the hash is
        /// the default reference hash and no instance ID exists.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y))
            {
                return IsNull(x) && IsNull(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            // Only the one-argument Destroy exists here; Unity also takes a delay in seconds and
            // offers DestroyImmediate.
            if (IsNull(obj) || obj.m_DestroyPending)
            {
                return;
            }
            obj.m_DestroyPending = true;
            Host.PendingDestroy.Add(obj);
        }

        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.m_DontDestroy = true;
            }
        }

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject root in Host.Roots.ToArray())
            {
                foreach (Component c in root.GetComponentsInChildren(type, false))
                {
                    return c;
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Clone(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Clone(original, null);
            Transform t = copy is GameObject ? ((GameObject)copy).transform : copy is Component ? ((Component)copy).transform : null;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
            if (sourceGo == null)
            {
                // Unity copies an object outside any game object through its serialiser. Here it
                // is a shallow member copy, so arrays, lists and other reference fields stay
                // shared between the original and the clone.
                Object asset = (Object)original.MemberwiseClone();
                asset.m_Destroyed = false;
                asset.m_DestroyPending = false;
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(sourceGo, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                }
            }
            copy.name = sourceGo.name + "(Clone)";
            copy.m_IsAsset = false;
            Host.Roots.Add(copy);
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            GameObject.RefreshTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, true);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = go;
                go.m_Components.Add(cc);
                MonoBehaviour mb = cc as MonoBehaviour;
                if (mb != null)
                {
                    Host.Behaviours.Add(mb);
                }
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        static readonly object NotCopied = new object();

        /// <summary>Copies the fields Unity serialises (public or [SerializeField], not readonly) of type and its bases.</summary>
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        continue;
                    }
                    object value = CopyValue(f.GetValue(from), f.FieldType, map);
                    if (value != NotCopied)
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            // A null stays null here. Unity's serialiser gives a null field of a [Serializable]
            // class type a new default instance in the copy, and a null array or List an empty
            // one.
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type vt = value.GetType();
            if (vt.IsValueType || vt == typeof(string))
            {
                return value;
            }
            if (vt.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(vt.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object element = CopyValue(source.GetValue(i), vt.GetElementType(), map);
                    copy.SetValue(element == NotCopied ? null : element, i);
                }
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(vt);
                Type elementType = vt.GetGenericArguments()[0];
                foreach (object item in (IList)value)
                {
                    object element = CopyValue(item, elementType, map);
                    list.Add(element == NotCopied ? null : element);
                }
                return list;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt))
            {
                object copy = Activator.CreateInstance(vt, true);
                CopyFields(value, copy, vt, map);
                return copy;
            }
            return NotCopied;
        }
    }
}
