// Stand-in for the Unity engine: vectors, rotations, colours and random numbers. Not Unity's code.
using System;
using SN = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(SN.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal SN.Vector3 n => new SN.Vector3(x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => n.Length();
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.n + b.n); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.n - b.n); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.n); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.n * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.n / d); }

        public static float Dot(Vector3 a, Vector3 b) { return SN.Vector3.Dot(a.n, b.n); }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(SN.Vector3.Cross(a.n, b.n)); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

        /// <summary>The unsigned angle in degrees.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float d = from.magnitude * to.magnitude;
            return d < 1e-10f ? 0 : MathF.Acos(Math.Clamp(Dot(from, to) / d, -1, 1)) * Mathf.Rad2Deg;
        }

        public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        Quaternion(SN.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
        SN.Quaternion n => new SN.Quaternion(x, y, z, w);

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            return new Quaternion(SN.Quaternion.CreateFromAxisAngle(SN.Vector3.Normalize(axis.n), angle * Mathf.Deg2Rad));
        }

        /// <summary>The rotation that turns Vector3.forward to forward, keeping Vector3.up up.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            return new Quaternion(SN.Quaternion.CreateFromRotationMatrix(new SN.Matrix4x4(
                r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return new Quaternion(SN.Quaternion.Slerp(a.n, b.n, Mathf.Clamp01(t))); }
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return new Quaternion(SN.Quaternion.Lerp(a.n, b.n, Mathf.Clamp01(t))); }
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(SN.Quaternion.Inverse(q.n)); }
        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.n * b.n); }
        public static Vector3 operator *(Quaternion q, Vector3 v) { return new Vector3(SN.Vector3.Transform(v.n, q.n)); }

        /// <summary>Degrees from 0 to 360, applied z, then x, then y.</summary>
        public Vector3 eulerAngles => new Vector3(
            Deg(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Deg(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            Deg(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

        static float Deg(float rad) { return (rad * Mathf.Rad2Deg + 360) % 360; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Clamp01(float f) { return Math.Clamp(f, 0, 1); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);

        public override string ToString() { return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"; }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, unlike Unity's Random.value, whose range includes 1.
        /// </summary>
        public static float value => (float)rng.NextDouble();
    }
}
