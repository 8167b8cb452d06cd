// Stand-in for UnityEngine.GameObject: active state, layer and the component list, with the
// lifecycle calls (Awake, OnEnable, OnDisable) that Unity makes when components are added or the
// object changes its active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isTemplate;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every new object gets a RectTransform in this stub, whereas Unity gives a new
            // GameObject a plain Transform.
            StandIn.Host.Attach(this, new RectTransform());
            StandIn.Host.gameObjects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        /// <summary>
        /// Any int is kept here, whereas Unity accepts only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return active && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>True for objects of a registered prefab template, which run no lifecycle.</summary>
        internal bool InTemplate
        {
            get { return transform.root.gameObject.isTemplate; }
        }

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool wasActive = activeInHierarchy;
            active = value;
            StandIn.Host.ActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            StandIn.Serialization.FillEmpty(component);
            StandIn.Host.Attach(this, component);
            StandIn.Host.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < components.Count; i++)
            {
                if (!components[i].destroyed && type.IsInstanceOfType(components[i]))
                    return components[i];
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            Collect(transform, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
                return;
            foreach (Component c in t.gameObject.components)
            {
                if (!c.destroyed && c is T)
                    result.Add((T)(object)c);
            }
            for (int i = 0; i < t.childCount; i++)
                Collect(t.GetChild(i), includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            // Parents that are inactive are searched too, whereas Unity's GetComponentInParent
            // skips components on inactive GameObjects by default.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour != null && !behaviour.destroyed)
                    StandIn.Messages.Send(behaviour, methodName, value);
            }
        }
    }
}
