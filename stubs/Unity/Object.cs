// Stand-in for UnityEngine.Object: names, Instantiate, Destroy and Unity's null check for destroyed objects.
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal bool destroyed;

        /// <summary>
        /// Only a GameObject or a Component can be cloned here, while Unity also clones other
        /// objects such as a Sprite.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new System.Collections.Generic.Dictionary<Object, Object>();
            GameObject clone = GameObject.CloneTree(source, parent, map, true);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component component)
                {
                    Component.CopyFields(component, (Component)pair.Value, map);
                }
            }
            clone.Activate();
            return (T)map[original];
        }

        /// <summary>
        /// Destruction happens at once, while Unity waits until the end of the current frame's
        /// update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.DestroyTree();
            }
            else if (obj is Component component && !component.destroyed)
            {
                component.Detach();
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        /// <summary>There is one scene here, so nothing is unloaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return other is Object obj ? this == obj : other == null && this == null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
