// Stand-in for UnityEngine.GameObject: components, the active flag and the hierarchy's lifecycle calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddRaw(typeof(Transform));
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = AddRaw(type);
            Component.FillSerializedDefaults(component);
            Activate();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default;
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            Activate();
        }

        /// <summary>Calls the method of that name with the value on every MonoBehaviour of this object that has one.</summary>
        public void SendMessage(string methodName, object value)
        {
            // Unlike Unity, this reaches inactive objects too and skips a missing receiver without
            // the error Unity logs by default.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }

        internal Component AddRaw(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Brings every behaviour below this object in line with its active state: Awake and OnEnable when it becomes active, OnDisable and an end to its coroutines when it stops being.</summary>
        internal void Activate()
        {
            bool on = activeInHierarchy;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (on && !behaviour.isOn && !behaviour.destroyed)
                {
                    behaviour.isOn = true;
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        behaviour.Call("Awake");
                    }
                    behaviour.Call("OnEnable");
                }
                else if (!on && behaviour.isOn)
                {
                    behaviour.isOn = false;
                    behaviour.Call("OnDisable");
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Activate();
            }
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            transform.SetParent(null);
            active = false;
            Activate();
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyTree();
            }
            components.ForEach(c => c.destroyed = true);
            destroyed = true;
            PlayerLoop.objects.Remove(this);
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, bool root)
        {
            var clone = new GameObject(root ? source.name + "(Clone)" : source.name);
            clone.active = false;
            clone.transform.SetParent(parent);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                map[component] = clone.AddRaw(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, clone.transform, map, false);
            }
            clone.active = source.active;
            return clone;
        }
    }
}
