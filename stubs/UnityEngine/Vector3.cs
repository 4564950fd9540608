// Stand-in for UnityEngine.Vector3 (Unity 5): a 3D vector with Unity's operators, approximate equality and math.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        const float kEpsilon = 1E-05f;

        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0f;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { return Normalize(this); } }

        public static Vector3 Normalize(Vector3 value)
        {
            float mag = value.magnitude;
            if (mag > kEpsilon)
            {
                return value / mag;
            }
            return zero;
        }

        public static float Dot(Vector3 lhs, Vector3 rhs)
        {
            return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;
        }

        public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
        {
            return new Vector3(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 v = new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
            return Mathf.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        // Unity's native Slerp: rotate the direction by t of the angle, lerp the length.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float aMag = a.magnitude;
            float bMag = b.magnitude;
            if (aMag < kEpsilon || bMag < kEpsilon)
            {
                return Lerp(a, b, t);
            }
            float length = aMag + (bMag - aMag) * t;
            float dot = Dot(a, b) / (aMag * bMag);
            if (dot > 1f - kEpsilon)
            {
                return Lerp(a, b, t);
            }
            Vector3 aNorm = a / aMag;
            if (dot < -1f + kEpsilon)
            {
                return Rotate(aNorm, OrthoNormal(aNorm), Mathf.PI * t) * length;
            }
            return Rotate(aNorm, Normalize(Cross(a, b)), MathF.Acos(dot) * t) * length;
        }

        static Vector3 OrthoNormal(Vector3 n)
        {
            if (Math.Abs(n.z) > 0.707106769f)
            {
                float k = 1f / MathF.Sqrt(n.y * n.y + n.z * n.z);
                return new Vector3(0f, -n.z * k, n.y * k);
            }
            float k2 = 1f / MathF.Sqrt(n.x * n.x + n.y * n.y);
            return new Vector3(-n.y * k2, n.x * k2, 0f);
        }

        static Vector3 Rotate(Vector3 v, Vector3 axis, float radians)
        {
            float s = MathF.Sin(radians), c = MathF.Cos(radians), oc = 1f - c;
            float xx = axis.x * axis.x, yy = axis.y * axis.y, zz = axis.z * axis.z;
            float xy = axis.x * axis.y, yz = axis.y * axis.z, zx = axis.z * axis.x;
            float xs = axis.x * s, ys = axis.y * s, zs = axis.z * s;
            return new Vector3(
                (oc * xx + c) * v.x + (oc * xy - zs) * v.y + (oc * zx + ys) * v.z,
                (oc * xy + zs) * v.x + (oc * yy + c) * v.y + (oc * yz - xs) * v.z,
                (oc * zx - ys) * v.x + (oc * yz + xs) * v.y + (oc * zz + c) * v.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        /// <summary>
        /// Only Vector3 * float is defined here, whereas Unity also accepts float * Vector3.
        /// </summary>
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>
        /// Equals is exact, as in Unity, but unlike Unity this stub defines no approximate == or !=
        /// operator, so comparing two Vector3 values with == does not compile.
        /// </summary>
        public override bool Equals(object other)
        {
            if (!(other is Vector3))
            {
                return false;
            }
            Vector3 v = (Vector3)other;
            return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2;
        }
    }
}
