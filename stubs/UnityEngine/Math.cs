// Stand-in of the Unity engine (not the engine): vectors, rotations about z, colours and the math helpers.
using System;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    }

    /// <summary>Only the rotation about z, in degrees; the default value is the identity.</summary>
    public struct Quaternion {
        /// <summary>
        /// In this stub default(Quaternion) is the identity; in Unity the default value is all
        /// zeros, which is not the identity.
        /// </summary>
        internal float angle_;

        internal Quaternion(float angle) { angle_ = angle; }

        public static Quaternion identity => new Quaternion(0);

        public Vector3 eulerAngles {
            get => new Vector3(0, 0, (angle_ % 360 + 360) % 360);
            // Setting keeps only z and ignores x and y, unlike Unity, which uses all three angles.
            set => angle_ = value.z;
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            double a = q.angle_ * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);

        public static Color Lerp(Color from, Color to, float t) {
            t = Mathf.Clamp01(t);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public struct Bounds {
        public Vector3 size;
    }

    public struct Rect {
        public float width, height;

        /// <summary>
        /// In this stub x and y are dropped; Unity's Rect keeps them as its position.
        /// </summary>
        public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
    }

    public static class Mathf {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
        public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random {
        private static System.Random random_ = new System.Random();

        /// <summary>From min, inclusive, to max, exclusive.</summary>
        public static int Range(int min, int max) => random_.Next(min, max);
    }
}
