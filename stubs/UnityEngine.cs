// Stand-in for the Unity engine: the object tree and the components that the UI scripts use.
// Drawing, assets and the frame loop are the host's; the host also makes the lifecycle calls
// (Awake, OnEnable, Update, OnDestroy), which here is the example.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies an object with its components and children. Component fields are copied as they
        /// are, so references keep pointing at what the original pointed at.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component comp in original.m_components)
            {
                Component clone = (Component)comp.MemberwiseClone();
                clone.gameObject = copy;
                copy.m_components.Add(clone);
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                Instantiate(original.transform.GetChild(i).gameObject).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        private bool m_active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => m_active;

        public void SetActive(bool value)
        {
            m_active = value;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component comp in m_components)
            {
                if (comp is T found)
                    return found;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T comp = new T();
            comp.gameObject = this;
            m_components.Add(comp);
            return comp;
        }

        /// <summary>
        /// Calls the public parameterless method of that name on each component that has one.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component comp in m_components.ToArray())
            {
                MethodInfo method = comp.GetType().GetMethod(methodName, Type.EmptyTypes);
                if (method != null)
                    method.Invoke(comp, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> m_children = new List<Transform>();
        private Transform m_parent;
        public Vector3 localPosition;

        public int childCount => m_children.Count;

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                m_parent?.m_children.Remove(this);
                m_parent = value;
                m_parent?.m_children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>
        /// The direct child of that name, or null.
        /// </summary>
        public Transform Find(string childName)
        {
            return m_children.Find(child => child.name == childName);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Texture : Object
    {
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}

namespace UnityEngine.UI
{
}
