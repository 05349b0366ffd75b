// Stand-in for Unity's maths value types (Vector2, Vector3, Quaternion, Color, Rect, Mathf, LayerMask),
// written for this project from its callers: the real maths, only the members the project uses.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 one
        {
            get { return new Vector2(1f, 1f); }
        }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x;
            float dy = target.y - current.y;
            float dist = (float)Math.Sqrt(dx * dx + dy * dy);
            if (dist <= maxDistanceDelta || dist == 0f)
            {
                return target;
            }
            return new Vector2(current.x + dx / dist * maxDistanceDelta, current.y + dy / dist * maxDistanceDelta);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        internal float z;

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
            this.z = 0f;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0f, 0f, 1f); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        internal float magnitude
        {
            get { return (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z); }
        }

        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        // Component-wise product (Unity's Vector3.Scale).
        internal static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 delta = target - current;
            float dist = delta.magnitude;
            if (dist <= maxDistanceDelta || dist == 0f)
            {
                return target;
            }
            return current + delta * (maxDistanceDelta / dist);
        }

        // Unity's Slerp: the direction turns along the great circle, the length goes linearly.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float lenA = a.magnitude;
            float lenB = b.magnitude;
            if (lenA < 1e-6f || lenB < 1e-6f)
            {
                return Lerp(a, b, t);
            }
            Vector3 dirA = a * (1f / lenA);
            Vector3 dirB = b * (1f / lenB);
            double dot = Math.Max(-1.0, Math.Min(1.0, (double)Dot(dirA, dirB)));
            double theta = Math.Acos(dot);
            Vector3 dir;
            if (theta < 1e-5)
            {
                dir = dirA;
            }
            else if (Math.PI - theta < 1e-5)
            {
                Vector3 axis = Cross(dirA, new Vector3(1f, 0f, 0f));
                if (axis.magnitude < 1e-3f)
                {
                    axis = Cross(dirA, new Vector3(0f, 1f, 0f));
                }
                dir = Quaternion.Multiply(Quaternion.AngleAxis((float)(theta * t * Mathf.Rad2Deg), axis), dirA);
            }
            else
            {
                double sin = Math.Sin(theta);
                float wa = (float)(Math.Sin((1.0 - t) * theta) / sin);
                float wb = (float)(Math.Sin(t * theta) / sin);
                dir = dirA * wa + dirB * wb;
            }
            return dir * (lenA + (lenB - lenA) * t);
        }
    }

    public struct Quaternion
    {
        internal float x;
        internal float y;
        internal float z;
        internal float w;

        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float len = axis.magnitude;
            if (len < 1e-6f)
            {
                return identity;
            }
            double half = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)(Math.Sin(half) / len);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        // Unity's order: Z first, then X, then Y (q = qY * qX * qZ), in degrees.
        public static Quaternion Euler(Vector3 euler)
        {
            Quaternion qx = AngleAxis(euler.x, new Vector3(1f, 0f, 0f));
            Quaternion qy = AngleAxis(euler.y, new Vector3(0f, 1f, 0f));
            Quaternion qz = AngleAxis(euler.z, new Vector3(0f, 0f, 1f));
            return Multiply(Multiply(qy, qx), qz);
        }

        // Hamilton product: the rotation b followed by a (Unity's a * b).
        internal static Quaternion Multiply(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Rotates v by q (Unity's q * v).
        internal static Vector3 Multiply(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n < 1e-12f)
            {
                return identity;
            }
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        // Degrees in [0, 360), the inverse of Euler (Unity's convention).
        internal Vector3 eulerAngles
        {
            get
            {
                double n = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
                if (n < 1e-12)
                {
                    return Vector3.zero;
                }
                double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
                double m00 = 1 - 2 * (qy * qy + qz * qz);
                double m02 = 2 * (qx * qz + qw * qy);
                double m10 = 2 * (qx * qy + qw * qz);
                double m11 = 1 - 2 * (qx * qx + qz * qz);
                double m12 = 2 * (qy * qz - qw * qx);
                double m20 = 2 * (qx * qz - qw * qy);
                double m22 = 1 - 2 * (qx * qx + qy * qy);
                double sx = Math.Max(-1.0, Math.Min(1.0, -m12));
                double ex = Math.Asin(sx);
                double ey, ez;
                if (Math.Abs(sx) < 0.999999)
                {
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    ey = Math.Atan2(-m20, m00);
                    ez = 0;
                }
                return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
            }
        }

        private static float Wrap360(double rad)
        {
            double deg = rad * (180.0 / Math.PI);
            deg %= 360.0;
            if (deg < 0)
            {
                deg += 360.0;
            }
            float f = (float)deg;
            if (f >= 360f)
            {
                f = 0f;
            }
            // Angles within 1e-4 of a whole degree are snapped to it, so 89.99996 comes out as 90,
            // while Unity returns the unsnapped value.
            if (Math.Abs(f - Math.Round(f)) < 1e-4)
            {
                f = (float)Math.Round(f);
                if (f >= 360f)
                {
                    f = 0f;
                }
            }
            return f + 0f;
        }
    }

    public struct Color
    {
        internal float r;
        internal float g;
        internal float b;
        internal float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }
    }

    public struct Rect
    {
        private float m_Width;
        private float m_Height;

        /// <summary>
        /// The x and y arguments are ignored and not stored, unlike Unity's Rect, which keeps its
        /// position and exposes it.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
            m_Width = width;
            m_Height = height;
        }

        public float width
        {
            get { return m_Width; }
        }

        public float height
        {
            get { return m_Height; }
        }
    }

    public struct Mathf
    {
        internal const float Deg2Rad = (float)(Math.PI / 180.0);
        internal const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        // t is clamped to [0, 1], as in Unity.
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        internal static float Clamp01(float t)
        {
            if (t < 0f)
            {
                return 0f;
            }
            if (t > 1f)
            {
                return 1f;
            }
            return t;
        }
    }

    public struct LayerMask
    {
        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        // The project's layers (its tag manager is not in the repo).
        public static int NameToLayer(string layerName)
        {
            // Unity's built-in TransparentFX (1), Ignore Raycast (2) and Water (4) layers are not
            // listed, so here they give -1 where Unity gives their numbers.
            switch (layerName)
            {
            case "Default":
                return 0;
            case "UI":
                return 5;
            case "Hero":
                return 8;
            case "UISpecial":
                return 9;
            case "Snake":
                return 10;
            default:
                return -1;
            }
        }
    }
}
