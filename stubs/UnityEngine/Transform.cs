// Stand-in for UnityEngine.Transform and UnityEngine.RectTransform (Unity 5): local and world space through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue = Vector3.zero;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        /// <summary>
        /// Read-only here, whereas Unity's localEulerAngles can also be set.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPositionValue = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRotationValue : parentTransform.rotation * localRotationValue; }
            set { localRotationValue = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform is null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTransform is null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentTransform))
                return;
            bool wasActive = go.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (!(parentTransform is null))
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (!(newParent is null))
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                Vector3 parentScale = newParent is null ? Vector3.one : newParent.lossyScale;
                localScaleValue = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
                position = pos;
                rotation = rot;
            }
            Engine.ActiveChanged(go, wasActive);
        }

        public Transform GetChild(int index)
        {
            // An out-of-range index throws the List's ArgumentOutOfRangeException, where Unity
            // throws a UnityException.
            return children[index];
        }

        public Transform FindChild(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                current = current.children.Find(c => c.go.name == part && !c.destroyed);
                if (current is null)
                    return null;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform stays put here, whereas Unity reorders root objects in the scene
            // hierarchy too.
            if (parentTransform is null)
                return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Mathf.Clamp(index, 0, parentTransform.children.Count), this);
        }

        /// <summary>
        /// This walks a copy of the children, so changes during the loop are not seen. Unity's
        /// enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
            return parentTransform is null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform is null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
            return new Vector3(v.x / localScaleValue.x, v.y / localScaleValue.y, v.z / localScaleValue.z);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Translate(Vector3 translation)
        {
            position += TransformDirection(translation);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude >= 9.99999944E-11f)
                rotation = Quaternion.LookRotation(direction);
        }
    }

    // On a screen space overlay canvas with centred anchors and pivots: anchoredPosition is the local x/y,
    // the rect is sizeDelta around the pivot, and world positions are screen pixels.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); }
        }
    }
}
