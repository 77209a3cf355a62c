// Plain stand-in for Unity's Transform: a parent/child tree with local and world position and rotation (no scale in world math).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parent_t;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parent_t; set => SetParent(value); }

        public void SetParent(Transform value)
        {
            Vector3 p = position; Quaternion r = rotation;
            parent_t?.children.Remove(this);
            parent_t = value;
            value?.children.Add(this);
            position = p; rotation = r;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform root => parent_t == null ? this : parent_t.root;

        public Vector3 position
        {
            // World position here ignores the parents' localScale, while Unity scales the local
            // position by it.
            get => parent_t == null ? localPosition : parent_t.position + parent_t.rotation * localPosition;
            set => localPosition = parent_t == null ? value : Quaternion.Inverse(parent_t.rotation) * (value - parent_t.position);
        }

        public Quaternion rotation
        {
            get => parent_t == null ? localRotation : parent_t.rotation * localRotation;
            set => localRotation = parent_t == null ? value : Quaternion.Inverse(parent_t.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.magnitude > 0f) rotation = Quaternion.LookRotation(d);
        }

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }
}
