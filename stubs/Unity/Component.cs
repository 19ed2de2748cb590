// Stand-in for UnityEngine.Component, with what Unity's serializer does for a new or cloned component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal void Detach()
        {
            if (this is MonoBehaviour behaviour && behaviour.isOn)
            {
                behaviour.isOn = false;
                behaviour.Call("OnDisable");
                behaviour.StopAllCoroutines();
            }
            destroyed = true;
            gameObject.components.Remove(this);
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, not [NonSerialized].</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity skips fields whose type it cannot serialize, such as dictionaries,
                    // delegates or interfaces. Here, every public or [SerializeField] field is
                    // taken whatever its type.
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized)
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>As Unity's serializer does, null fields of a [Serializable] class, List or array type are created empty.</summary>
        internal static void FillSerializedDefaults(Component component)
        {
            foreach (FieldInfo field in SerializedFields(component.GetType()).Where(f => f.GetValue(component) == null))
            {
                Type type = field.FieldType;
                if (type.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) || (type.IsSerializable && type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)))
                {
                    field.SetValue(component, Activator.CreateInstance(type));
                }
            }
        }

        /// <summary>Copies the serialized fields of a cloned component, pointing references inside the original at their clones.</summary>
        internal static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                object value = field.GetValue(source);
                if (value is IList list && !(value is Array && ((Array)value).Rank > 1))
                {
                    IList copy = value is Array array ? Array.CreateInstance(array.GetType().GetElementType(), array.Length) : (IList)Activator.CreateInstance(value.GetType());
                    for (int i = 0; i < list.Count; i++)
                    {
                        object item = Mapped(list[i], map);
                        if (copy is Array)
                        {
                            copy[i] = item;
                        }
                        else
                        {
                            copy.Add(item);
                        }
                    }
                    value = copy;
                }
                // Unity's Instantiate deep-copies [Serializable] class values. Here, such objects
                // and the non-Object items of a copied list stay shared between the original and
                // the clone.
                field.SetValue(target, Mapped(value, map));
            }
        }

        static object Mapped(object value, Dictionary<Object, Object> map)
        {
            return value is Object obj && map.TryGetValue(obj, out Object clone) ? clone : value;
        }
    }
}
