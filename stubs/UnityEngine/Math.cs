// Stand-in for the Unity engine: vectors, rotations and colours, with the math done by
// System.Numerics.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// Only an exact zero length gives zero here; Unity also returns zero for lengths below
        /// 1e-5.
        /// </summary>
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : default;

        internal Numerics.Vector3 N => new Numerics.Vector3(x, y, z);
        internal static Vector3 From(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => From(Numerics.Vector3.Cross(a.N, b.N));

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        /// <summary>
        /// Trailing zeros are dropped, so the vector prints as "(1, 0, 0)"; Unity prints a fixed
        /// number of decimals.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        Numerics.Quaternion q;

        public static Quaternion identity => new Quaternion { q = Numerics.Quaternion.Identity };

        /// <summary>A rotation whose forward is the given direction, with up kept as near (0,1,0) as it can be.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            if (f.magnitude == 0) return identity;
            Vector3 right = Vector3.Cross(Vector3.up, f).normalized;
            if (right.magnitude == 0) right = new Vector3(1, 0, 0);
            Vector3 up = Vector3.Cross(f, right);
            var matrix = new Numerics.Matrix4x4(right.x, right.y, right.z, 0, up.x, up.y, up.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1);
            return new Quaternion { q = Numerics.Quaternion.Normalize(Numerics.Quaternion.CreateFromRotationMatrix(matrix)) };
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion { q = Numerics.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)) };

        internal static Quaternion Inverse(Quaternion r) => new Quaternion { q = Numerics.Quaternion.Inverse(r.q) };
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
        public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.From(Numerics.Vector3.Transform(v.N, r.q));
    }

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

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }
}
