// Stand-in for the Unity engine: vectors, rotations and random numbers; System.Numerics does the arithmetic.
using System;
using SN = System.Numerics;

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

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 forward => new Vector3(0, 0, 1);

        internal SN.Vector3 Numerics => new SN.Vector3(x, y, z);

        internal static Vector3 From(SN.Vector3 v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.Numerics + b.Numerics);

        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.Numerics - b.Numerics);

        public static Vector3 operator *(Vector3 a, float d) => From(a.Numerics * d);

        /// <summary>
        /// Moves current toward target as a critically damped spring over Time.deltaTime; smoothTime is about the
        /// time it takes to get there.
        /// </summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float deltaTime = Time.deltaTime;
            if (deltaTime <= 0)
                return current;
            if (smoothTime <= 0)
            {
                currentVelocity = zero;
                return target;
            }
            float omega = 2 / smoothTime;
            Vector3 offset = current - target;
            Vector3 drive = currentVelocity + offset * omega;
            float decay = MathF.Exp(-omega * deltaTime);
            currentVelocity = (currentVelocity - drive * (omega * deltaTime)) * decay;
            return target + (offset + drive * deltaTime) * decay;
        }
    }

    public struct Quaternion
    {
        internal SN.Quaternion Value;

        Quaternion(SN.Quaternion value)
        {
            Value = value;
        }

        public static Quaternion identity => new Quaternion(SN.Quaternion.Identity);

        /// <summary>
        /// Turns z degrees about the z axis, then x about the x axis, then y about the y axis.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return About(SN.Vector3.UnitY, y) * About(SN.Vector3.UnitX, x) * About(SN.Vector3.UnitZ, z);
        }

        static Quaternion About(SN.Vector3 axis, float degrees)
        {
            return new Quaternion(SN.Quaternion.CreateFromAxisAngle(axis, degrees * MathF.PI / 180));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(SN.Quaternion.Normalize(a.Value * b.Value));

        public static Vector3 operator *(Quaternion rotation, Vector3 point) => Vector3.From(SN.Vector3.Transform(point.Numerics, rotation.Value));

        internal Quaternion Inverse()
        {
            return new Quaternion(SN.Quaternion.Inverse(Value));
        }

        /// <summary>
        /// The angles that Euler takes to give this rotation, each in degrees 0..360.
        /// </summary>
        internal Vector3 EulerAngles()
        {
            Vector3 forward = this * Vector3.forward, right = this * new Vector3(1, 0, 0), up = this * new Vector3(0, 1, 0);
            float x = MathF.Asin(Math.Clamp(-forward.y, -1, 1)), y = MathF.Atan2(forward.x, forward.z), z = MathF.Atan2(right.y, up.y);
            return new Vector3(Degrees(x), Degrees(y), Degrees(z));
        }

        static float Degrees(float radians)
        {
            return (radians * 180 / MathF.PI % 360 + 360) % 360;
        }

        /// <summary>
        /// The rotation whose z axis points along forward, with y up.
        /// </summary>
        internal static Quaternion LookRotation(Vector3 forward)
        {
            SN.Vector3 z = SN.Vector3.Normalize(forward.Numerics);
            SN.Vector3 x = SN.Vector3.Normalize(SN.Vector3.Cross(SN.Vector3.UnitY, z));
            SN.Vector3 y = SN.Vector3.Cross(z, x);
            return new Quaternion(SN.Quaternion.CreateFromRotationMatrix(new SN.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }

        /// <summary>
        /// Lerp between two angles in degrees, the short way round.
        /// </summary>
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = ((b - a) % 360 + 540) % 360 - 180;
            return a + delta * Math.Clamp(t, 0, 1);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// An int from min up to but not including max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        /// <summary>
        /// A float from min to max, both included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return (float)(min + (max - min) * (generator.Next(int.MaxValue) / (double)(int.MaxValue - 1)));
        }
    }
}
