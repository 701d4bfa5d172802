// Stand-in for the Unity engine (not the real one): its vectors, rotations, maths, randomness and raycasts,
// with only the members that the game's scripts and example/ call.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0f ? new Vector2(x / magnitude, y / magnitude) : this;
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 down => new Vector3(0f, -1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public float magnitude => MathF.Sqrt(Dot(this, this));
        /// <summary>
        /// Only an exact zero vector stays as it is; Unity gives zero for any vector shorter than
        /// about 1e-5.
        /// </summary>
        public Vector3 normalized => magnitude > 0f ? this / magnitude : this;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator /(Vector3 v, float f) => new Vector3(v.x / f, v.y / f, v.z / f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Degrees about z, then x, then y, as Unity turns.
        public static Quaternion Euler(float x, float y, float z) => Axis(0f, 1f, 0f, y) * Axis(1f, 0f, 0f, x) * Axis(0f, 0f, 1f, z);

        private static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * MathF.PI / 360f, sin = MathF.Sin(half);
            return new Quaternion(ax * sin, ay * sin, az * sin, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 axis = new Vector3(q.x, q.y, q.z), turn = Vector3.Cross(axis, v);
            return v + turn * (2f * q.w) + Vector3.Cross(axis, turn) * 2f;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => MathF.Abs(f);
        public static float Min(float a, float b) => MathF.Min(a, b);
        public static float Max(float a, float b) => MathF.Max(a, b);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Clamp(float value, float min, float max) => MathF.Min(MathF.Max(value, min), max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            MathF.Abs(target - current) <= maxDelta ? target : current + MathF.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();
        /// <summary>
        /// This value comes from [0, 1); Unity's value may also be exactly 1, and its Range
        /// includes max.
        /// </summary>
        public static float value => (float)source.NextDouble();
        public static float Range(float min, float max) => min + (max - min) * value;

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, 2f * MathF.PI), distance = MathF.Sqrt(value);
                return new Vector2(MathF.Cos(angle) * distance, MathF.Sin(angle) * distance);
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        /// <summary>
        /// ~0 takes every layer; Unity's default mask leaves out Ignore Raycast.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance, ~0);

        // The nearest enabled, non-trigger collider of an active object along the ray, within the distance and the layers.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            direction = direction.normalized;
            foreach (GameObject obj in PlayerLoop.objects)
                foreach (Component component in obj.components)
                {
                    // Triggers are always skipped here, while Unity's raycasts hit them by
                    // default.
                    if (!(component is Collider collider) || !collider.enabled || collider.isTrigger || !obj.activeSelf || (layerMask & (1 << obj.layer)) == 0) continue;
                    float distance = collider.Hit(origin, direction);
                    if (distance >= 0f && distance <= maxDistance && (hit.collider == null || distance < hit.distance))
                        hit = new RaycastHit { collider = collider, point = origin + direction * distance, distance = distance };
                }
            return hit.collider != null;
        }
    }
}
