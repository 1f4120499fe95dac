// Stand-in for the Unity engine: vectors, colours and the maths helpers the game calls.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>Rotation is not modelled: every rotation is the identity.</summary>
    [Serializable]
    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        // Halves round to even, as in the engine.
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Round(float f) => (float)Math.Round(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Abs(float f) => Math.Abs(f);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
    }

    public static class Random
    {
        /// <summary>
        /// An unseeded System.Random private to this stub, with no way to reseed it, while Unity's
        /// Random offers InitState.
        /// </summary>
        private static readonly System.Random source = new System.Random();

        /// <summary>Integer range: the maximum is excluded.</summary>
        public static int Range(int min, int max) => source.Next(min, max);

        /// <summary>Float range: both ends can come out.</summary>
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }
}
