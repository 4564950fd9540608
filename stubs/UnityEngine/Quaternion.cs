// Stand-in for UnityEngine.Quaternion (Unity 5): rotations with Unity's ZXY Euler convention, left-handed, in degrees.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>
        /// Read-only in this stub, whereas Unity's Quaternion.eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return ToEulerRad(this) * Mathf.Rad2Deg; }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return FromEulerRad(new Vector3(x, y, z) * Mathf.Deg2Rad);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return FromEulerRad(euler * Mathf.Deg2Rad);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float mag = axis.magnitude;
            if (mag > 1E-06f)
            {
                float half = angle * Mathf.Deg2Rad * 0.5f;
                float s = MathF.Sin(half) / mag;
                return new Quaternion(s * axis.x, s * axis.y, s * axis.z, MathF.Cos(half));
            }
            return identity;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        // Unity's native LookRotation: an orthonormal basis from forward and up; if up is parallel to forward,
        // the shortest rotation from +z to forward; a zero forward gives identity.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            float mag = forward.magnitude;
            // A zero forward returns identity here without logging anything, whereas Unity also
            // logs a message that the viewing vector is zero.
            if (mag < 1E-05f)
            {
                return identity;
            }
            Vector3 zAxis = forward / mag;
            Vector3 xAxis = Vector3.Cross(upwards, zAxis);
            float xMag = xAxis.magnitude;
            if (xMag < 1E-05f)
            {
                return FromToRotation(Vector3.forward, zAxis);
            }
            xAxis = xAxis / xMag;
            Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
            return FromMatrix(xAxis.x, yAxis.x, zAxis.x, xAxis.y, yAxis.y, zAxis.y, xAxis.z, yAxis.z, zAxis.z);
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            return Mathf.Acos(Mathf.Min(Mathf.Abs(Dot(a, b)), 1f)) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0f)
            {
                return to;
            }
            return SlerpUnclamped(from, to, Mathf.Min(1f, maxDegreesDelta / angle));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            Quaternion q;
            if (Dot(a, b) < 0f)
            {
                q = new Quaternion(a.x + t * (-b.x - a.x), a.y + t * (-b.y - a.y), a.z + t * (-b.z - a.z), a.w + t * (-b.w - a.w));
            }
            else
            {
                q = new Quaternion(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z), a.w + t * (b.w - a.w));
            }
            return Normalize(q);
        }

        static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            float dot = Dot(a, b);
            if (dot < 0f)
            {
                dot = -dot;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            if (dot < 0.95f)
            {
                float angle = MathF.Acos(dot);
                float sinadiv = 1f / MathF.Sin(angle);
                float sinat = MathF.Sin(angle * t);
                float sinaomt = MathF.Sin(angle * (1f - t));
                return new Quaternion((a.x * sinaomt + b.x * sinat) * sinadiv, (a.y * sinaomt + b.y * sinat) * sinadiv,
                    (a.z * sinaomt + b.z * sinat) * sinadiv, (a.w * sinaomt + b.w * sinat) * sinadiv);
            }
            return LerpUnclamped(a, b, t);
        }

        static Quaternion Normalize(Quaternion q)
        {
            float mag = MathF.Sqrt(Dot(q, q));
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        static Quaternion FromEulerRad(Vector3 e)
        {
            float cX = MathF.Cos(e.x / 2f), sX = MathF.Sin(e.x / 2f);
            float cY = MathF.Cos(e.y / 2f), sY = MathF.Sin(e.y / 2f);
            float cZ = MathF.Cos(e.z / 2f), sZ = MathF.Sin(e.z / 2f);
            return new Quaternion(0f, sY, 0f, cY) * new Quaternion(sX, 0f, 0f, cX) * new Quaternion(0f, 0f, sZ, cZ);
        }

        // Unity's QuaternionToMatrix + MatrixToEuler (YXZ decomposition) + MakePositive, in radians.
        static Vector3 ToEulerRad(Quaternion q)
        {
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
            float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            float m00 = 1f - (yy + zz), m01 = xy - wz, m02 = xz + wy;
            float m10 = xy + wz, m11 = 1f - (xx + zz), m12 = yz - wx;
            float m22 = 1f - (xx + yy);
            Vector3 v;
            if (m12 < 0.999f)
            {
                if (m12 > -0.999f)
                {
                    v = new Vector3(MathF.Asin(-m12), MathF.Atan2(m02, m22), MathF.Atan2(m10, m11));
                }
                else
                {
                    v = new Vector3(Mathf.PI * 0.5f, MathF.Atan2(m01, m00), 0f);
                }
            }
            else
            {
                v = new Vector3(-Mathf.PI * 0.5f, MathF.Atan2(-m01, m00), 0f);
            }
            return new Vector3(MakePositive(v.x), MakePositive(v.y), MakePositive(v.z));
        }

        static float MakePositive(float a)
        {
            if (a < -0.0001f)
            {
                return a + 2f * Mathf.PI;
            }
            if (a > 2f * Mathf.PI - 0.0001f)
            {
                return a - 2f * Mathf.PI;
            }
            return a;
        }

        // Shoemake's matrix to quaternion, as Unity's MatrixToQuaternion (mRC = row R, column C).
        static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22)
        {
            float[,] m = { { m00, m01, m02 }, { m10, m11, m12 }, { m20, m21, m22 } };
            float[] q = new float[3];
            float w;
            float trace = m00 + m11 + m22;
            if (trace > 0f)
            {
                float root = MathF.Sqrt(trace + 1f);
                w = 0.5f * root;
                root = 0.5f / root;
                q[0] = (m21 - m12) * root;
                q[1] = (m02 - m20) * root;
                q[2] = (m10 - m01) * root;
            }
            else
            {
                int i = 0;
                if (m11 > m00)
                {
                    i = 1;
                }
                if (m22 > m[i, i])
                {
                    i = 2;
                }
                int j = (i + 1) % 3;
                int k = (j + 1) % 3;
                float root = MathF.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1f);
                q[i] = 0.5f * root;
                root = 0.5f / root;
                w = (m[k, j] - m[j, k]) * root;
                q[j] = (m[j, i] + m[i, j]) * root;
                q[k] = (m[k, i] + m[i, k]) * root;
            }
            return Normalize(new Quaternion(q[0], q[1], q[2], w));
        }

        static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float dot = Vector3.Dot(from, to);
            if (dot < -1f + 1E-06f)
            {
                axis = Math.Abs(from.x) < 0.9f ? Vector3.Cross(from, Vector3.right) : Vector3.Cross(from, Vector3.up);
                return AngleAxis(180f, axis);
            }
            return Normalize(new Quaternion(axis.x, axis.y, axis.z, 1f + dot));
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x2 = rotation.x * 2f, y2 = rotation.y * 2f, z2 = rotation.z * 2f;
            float xx = rotation.x * x2, yy = rotation.y * y2, zz = rotation.z * z2;
            float xy = rotation.x * y2, xz = rotation.x * z2, yz = rotation.y * z2;
            float wx = rotation.w * x2, wy = rotation.w * y2, wz = rotation.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
                (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
                (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
        }

        public static bool operator ==(Quaternion lhs, Quaternion rhs)
        {
            return Dot(lhs, rhs) > 0.999999f;
        }

        public static bool operator !=(Quaternion lhs, Quaternion rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion))
            {
                return false;
            }
            Quaternion q = (Quaternion)other;
            return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2 ^ w.GetHashCode() >> 1;
        }
    }
}
