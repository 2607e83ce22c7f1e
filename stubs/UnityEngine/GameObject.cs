// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, tag, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeField = true;
        internal bool kept;      // DontDestroyOnLoad (on roots)
        internal bool template;  // a prefab template: never wakes, not in the world
        internal bool destroyPending;
        readonly Transform transformField;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            transformField = new Transform();
            transformField.owner = this;
            components.Add(transformField);
            EngineHost.Created(this);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string can be set as a tag in this stub, unlike Unity, which throws for a tag that
        /// is not defined in the project.
        /// </summary>
        public string tag { get; set; }
        public int layer { get; set; }

        /// <summary>
        /// An undefined tag simply compares false here, unlike Unity, which reports an error for
        /// it.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return activeField; } }

        public bool activeInHierarchy
        {
            get { return !template && activeField && (transformField.parent == null || transformField.parent.gameObject.activeInHierarchy); }
        }

        // Active along the parent chain, whether or not a template.
        internal bool ActiveChain
        {
            get { return activeField && (transformField.parent == null || transformField.parent.gameObject.ActiveChain); }
        }

        public void SetActive(bool value)
        {
            if (activeField == value) return;
            if (value)
            {
                activeField = true;
                EngineHost.Wake(this);
            }
            else
            {
                bool was = activeInHierarchy;
                activeField = false;
                if (was) EngineHost.Sleep(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            EngineHost.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        // This object's and its descendants' (depth first), those on inactive objects only when asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            if (includeInactive || ActiveChain) Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            foreach (Component c in go.components)
                if (c is T) found.Add((T)(object)c);
            foreach (Transform child in go.transform.children)
                if (includeInactive || child.gameObject.activeField) Collect(child.gameObject, includeInactive, found);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        // Calls the method of that name on every MonoBehaviour of this object, public or not,
        // taking the value or no argument.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (EngineHost.CallMessage(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
