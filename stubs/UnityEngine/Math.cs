// Stand-in for the Unity engine: vectors, rotations, colours and the math helpers the scripts call.
// Rotations hand on to System.Numerics.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public float sqrMagnitude => x * x + y * y;
        public Vector2 normalized => sqrMagnitude > 1e-10f ? new(x / MathF.Sqrt(sqrMagnitude), y / MathF.Sqrt(sqrMagnitude)) : default;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 down => new(0, -1, 0);
        public static Vector3 forward => new(0, 0, 1);

        public float sqrMagnitude => Dot(this, this);
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        internal float this[int i]
        {
            // Any index other than 0 or 1 reads or writes z here, whereas Unity's indexer throws
            // for an index outside 0..2.
            get => i == 0 ? x : i == 1 ? y : z;
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }

        internal Numerics.Vector3 N => new(x, y, z);
        internal static Vector3 From(Numerics.Vector3 v) => new(v.X, v.Y, v.Z);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => From(Numerics.Vector3.Cross(a.N, b.N));

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new(0, 0, 0, 1);

        internal Numerics.Quaternion N => new(x, y, z, w);
        internal static Quaternion From(Numerics.Quaternion q) => new(q.X, q.Y, q.Z, q.W);

        /// <summary>
        /// Rotates about z, then x, then y, in degrees, as System.Numerics' yaw, pitch and roll do.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) =>
            From(Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.N * b.N);
        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(Numerics.Vector3.Transform(v.N, q.N));
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new(1, 1, 1, 1);

        public static Color operator *(Color c, float d) => new(c.r * d, c.g * d, c.b * d, c.a * d);
        internal static Color Lerp(Color c, Color d, float t) =>
            new(Mathf.Lerp(c.r, d.r, t), Mathf.Lerp(c.g, d.g, t), Mathf.Lerp(c.b, d.b, t), Mathf.Lerp(c.a, d.a, t));
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
        public static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0, length);
        public static float Max(float a, float b) => MathF.Max(a, b);
        public static float Abs(float f) => MathF.Abs(f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    public static class Random
    {
        private static readonly System.Random _random = new();

        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max) => max > min ? _random.Next(min, max) : min;
        /// <summary>
        /// Never returns max here, whereas Unity's float Range is inclusive of both ends.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
        /// <summary>
        /// Lies in [0, 1) here, whereas Unity's Random.value can also return 1.
        /// </summary>
        public static float value => (float)_random.NextDouble();
    }

    public struct Bounds
    {
        public Vector3 min, max;

        public Vector3 center => (min + max) * 0.5f;

        internal bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
    }
}
