// Stand-in for UnityEngine.Transform: the hierarchy and the rotation angles.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Vector3 localEulerAngles { get; set; }

        public Vector3 eulerAngles
        {
            // Adds the angles, which matches Unity only for turns about a single axis.
            get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            gameObject.Activate();
        }
    }
}
