// Stand-in for Unity's engine (UnityEngine): position, rotation, scale and the object hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> _children = new List<Transform>();
        internal Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return _parent; } }
        public int childCount { get { return _children.Count; } }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        internal Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
        }

        private static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform GetChild(int index) { return _children[index]; }

        /// <summary>
        /// Enumerates a copy taken at the start, so reparenting children inside a foreach still
        /// visits each original child once. Unity walks the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        // worldPositionStays keeps the world position, rotation and scale; else the local ones stay.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
            if (worldPositionStays)
            {
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
                rotation = worldRotation;
                position = worldPosition;
            }
            Engine.Refresh(gameObject);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetSiblingIndex(int index)
        {
            // A root transform stays where it is. Unity also reorders root objects within the
            // scene.
            if (_parent != null)
            {
                List<Transform> siblings = _parent._children;
                siblings.Remove(this);
                siblings.Insert(System.Math.Max(0, System.Math.Min(index, siblings.Count)), this);
            }
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }
    }

    // Anchors are taken as the parent's centre and the pivot as the rectangle's centre, so the
    // anchored position is the local position.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }

        public Vector2 offsetMin
        {
            get { return new Vector2(anchoredPosition.x - sizeDelta.x / 2f, anchoredPosition.y - sizeDelta.y / 2f); }
            set { Move(value.x - offsetMin.x, value.y - offsetMin.y, -1f); }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPosition.x + sizeDelta.x / 2f, anchoredPosition.y + sizeDelta.y / 2f); }
            set { Move(value.x - offsetMax.x, value.y - offsetMax.y, 1f); }
        }

        // Moves one edge pair by (dx, dy): the size grows by sign * d and the centre moves by half of it.
        private void Move(float dx, float dy, float sign)
        {
            sizeDelta = new Vector2(sizeDelta.x + sign * dx, sizeDelta.y + sign * dy);
            anchoredPosition = new Vector2(anchoredPosition.x + dx / 2f, anchoredPosition.y + dy / 2f);
        }
    }
}
