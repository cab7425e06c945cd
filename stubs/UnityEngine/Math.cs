// Stand-in for the Unity engine: vectors, rotations, colours, maths and the seeded Random.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float sqrMagnitude { get { return x * x + y * y; } }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
    }

    /// <summary>A rotation kept as Euler angles in degrees, applied Z, then X, then Y.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double rx = q.eulerAngles.x * Math.PI / 180, ry = q.eulerAngles.y * Math.PI / 180, rz = q.eulerAngles.z * Math.PI / 180;
            double x = v.x * Math.Cos(rz) - v.y * Math.Sin(rz), y = v.x * Math.Sin(rz) + v.y * Math.Cos(rz), z = v.z;
            double y2 = y * Math.Cos(rx) - z * Math.Sin(rx), z2 = y * Math.Sin(rx) + z * Math.Cos(rx);
            double x3 = x * Math.Cos(ry) + z2 * Math.Sin(ry), z3 = -x * Math.Sin(ry) + z2 * Math.Cos(ry);
            return new Vector3((float)x3, (float)y2, (float)z3);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        public override string ToString() { return "RGBA(" + r.ToString("0.00") + ", " + g.ToString("0.00") + ", " + b.ToString("0.00") + ", " + a.ToString("0.00") + ")"; }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same sequence until InitState is called; Unity
        /// seeds from the clock.
        /// </summary>
        static System.Random generator = new System.Random(1);

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>The int form leaves out max.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        /// <summary>
        /// NextDouble is below 1, so max is never returned; Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

        /// <summary>
        /// Never reaches 1.0, while Unity's value includes it.
        /// </summary>
        public static float value { get { return (float)generator.NextDouble(); } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct Plane
    {
        Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            float length = inNormal.magnitude;
            normal = length > 0 ? inNormal / length : inNormal;
            distance = -(normal.x * inPoint.x + normal.y * inPoint.y + normal.z * inPoint.z);
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float along = normal.x * ray.direction.x + normal.y * ray.direction.y + normal.z * ray.direction.z;
            float from = -(normal.x * ray.origin.x + normal.y * ray.origin.y + normal.z * ray.origin.z) - distance;
            if (Math.Abs(along) < 1e-6f) { enter = 0; return false; }
            enter = from / along;
            return enter > 0;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }
}
