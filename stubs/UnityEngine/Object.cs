// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): objects in a hierarchy with the message calls that EngineLoop drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }
        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && m_Destroyed);
        }
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        /// <summary>
        /// Gives only the name in this stub, unlike Unity, which also adds the object's type in
        /// parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            EngineLoop.DestroyLater(obj, t);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return EngineLoop.Clone(original);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Clone has already sent Awake and OnEnable before the position and rotation are set
            // here, so those messages see the original's placement. In Unity they already see the
            // new position and rotation.
            T copy = EngineLoop.Clone(original);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.Objects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (c is T found)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }

        internal Object CloneShallow()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_IsAsset;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Transform t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            EngineLoop.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }
        /// <summary>
        /// Matches the whole name only, unlike Unity, where a name containing '/' is read as a path
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.Objects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
        public GameObject gameObject
        {
            get { return this; }
        }
        public bool activeSelf
        {
            get { return m_Active; }
        }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_Active || m_IsAsset || m_Destroyed)
                {
                    return false;
                }
                Transform p = transform.parent;
                return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_Active = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                EngineLoop.ActivationChanged(this, now);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T mine = GetComponent<T>();
            if (mine != null)
            {
                return mine;
            }
            foreach (Transform child in transform.m_Children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                bool has = false;
                foreach (Component c in m_Components)
                {
                    has |= req.m_Type.IsInstanceOfType(c);
                }
                if (!has)
                {
                    AddComponent(req.m_Type);
                }
            }
            Component added = (Component)Activator.CreateInstance(type);
            added.m_GameObject = this;
            m_Components.Add(added);
            if (activeInHierarchy)
            {
                EngineLoop.Wake(added);
            }
            return added;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_Started;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }
        public Transform transform
        {
            get { return m_GameObject.transform; }
        }
        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }
        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }
        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }
        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        // Engine state that a copy made by Instantiate must not share.
        internal virtual void OnCloned()
        {
        }
    }

    public class Behaviour : Component
    {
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
                if (m_Awoken && gameObject.activeInHierarchy)
                {
                    EngineLoop.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }
        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this);
        }
        public void Invoke(string methodName, float time)
        {
            EngineLoop.Invoke(this, methodName, time);
        }
        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvoke(this, methodName);
        }
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type m_Type;
        public RequireComponent(Type type)
        {
            m_Type = type;
        }
    }
}
