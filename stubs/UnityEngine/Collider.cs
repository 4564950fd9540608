// Stand-in for UnityEngine.Collider and UnityEngine.BoxCollider (Unity 5): an oriented box in world space that Physics casts against and overlaps.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        [NonSerialized]
        internal int physicsId;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal ColliderBox WorldBox()
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            return new ColliderBox(t.TransformPoint(center), t.right, t.up, t.forward,
                new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)) * 0.5f);
        }
    }

    // A world-space oriented box: centre, three unit axes and the half size along each.
    internal sealed class ColliderBox
    {
        public readonly Vector3 center;
        public readonly Vector3[] axes;
        public readonly float[] half;
        public readonly float radius;

        public ColliderBox(Vector3 center, Vector3 right, Vector3 up, Vector3 forward, Vector3 halfSize)
        {
            this.center = center;
            axes = new[] { right, up, forward };
            half = new[] { halfSize.x, halfSize.y, halfSize.z };
            radius = halfSize.magnitude;
        }

        // Slab test along a unit direction; like Unity, a ray starting inside the box does not hit it.
        public bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out float distance)
        {
            distance = 0f;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            Vector3 offset = origin - center;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(offset, axes[i]);
                float d = Vector3.Dot(direction, axes[i]);
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (Mathf.Abs(o) > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                float near = (-Mathf.Sign(d) * half[i] - o) / d;
                float far = (Mathf.Sign(d) * half[i] - o) / d;
                if (near > enter)
                {
                    enter = near;
                }
                exit = Mathf.Min(exit, far);
                if (enter > exit)
                {
                    return false;
                }
            }
            if (enter < 0f || enter > maxDistance)
            {
                return false;
            }
            distance = enter;
            return true;
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 offset = point - center;
            Vector3 result = center;
            for (int i = 0; i < 3; i++)
            {
                result += axes[i] * Mathf.Clamp(Vector3.Dot(offset, axes[i]), -half[i], half[i]);
            }
            return result;
        }

        // Separating axis test over the 15 candidate axes; touching counts as overlapping.
        public bool Overlaps(ColliderBox other)
        {
            Vector3 between = other.center - center;
            if (between.magnitude > radius + other.radius)
            {
                return false;
            }
            for (int i = 0; i < 3; i++)
            {
                if (Separates(other, axes[i], between) || Separates(other, other.axes[i], between))
                {
                    return false;
                }
                for (int j = 0; j < 3; j++)
                {
                    Vector3 axis = Vector3.Cross(axes[i], other.axes[j]);
                    if (axis.sqrMagnitude > 1e-6f && Separates(other, axis, between))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private bool Separates(ColliderBox other, Vector3 axis, Vector3 between)
        {
            return Mathf.Abs(Vector3.Dot(between, axis)) > Extent(axis) + other.Extent(axis) + 1e-5f;
        }

        private float Extent(Vector3 axis)
        {
            float sum = 0f;
            for (int i = 0; i < 3; i++)
            {
                sum += half[i] * Mathf.Abs(Vector3.Dot(axes[i], axis));
            }
            return sum;
        }
    }
}
