// A plain stand-in for Unity's engine: vectors, a rotation about z, colours and Mathf, with only the
// operations that src/ and the stand-in use.
using System;

namespace UnityEngine {

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator *(float d, Vector2 v) => new Vector2(d * v.x, d * v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    // Only rotations about z: the angle in radians, counter-clockwise.
    public struct Quaternion {
        float angle;

        // With forward along z, this turns the y axis toward upwards in the x-y plane.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
            return new Quaternion { angle = MathF.Atan2(-upwards.x, upwards.y) };
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            float c = MathF.Cos(q.angle), s = MathF.Sin(q.angle);
            return new Vector3(c * v.x - s * v.y, s * v.x + c * v.y, v.z);
        }
    }

    public static class Mathf {
        public static float Abs(float f) => Math.Abs(f);
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"RGBA({r:F1}, {g:F1}, {b:F1}, {a:F1})";
    }
}
