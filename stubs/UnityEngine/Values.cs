// Stands in for the Unity 4 engine's value types and small statics: Vector2/3, Color, Bounds, Mathf, Random, colliders, attributes.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0f, 0f);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 one => new Vector3(1f, 1f, 1f);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object o) => o is Vector3 v && this == v;
    public override int GetHashCode() => (x, y, z).GetHashCode();
    public override string ToString() => string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) : this(r, g, b, 1f) { }
    public static Color white => new Color(1f, 1f, 1f);
    public static Color grey => new Color(0.5f, 0.5f, 0.5f);
    public static bool operator ==(Color x, Color y) => Math.Abs(x.r - y.r) + Math.Abs(x.g - y.g) + Math.Abs(x.b - y.b) + Math.Abs(x.a - y.a) < 1e-5f;
    public static bool operator !=(Color x, Color y) => !(x == y);
    public override bool Equals(object o) => o is Color c && this == c;
    public override int GetHashCode() => (r, g, b, a).GetHashCode();
}

/// <summary>
/// Stores only center and size; Unity's Bounds also offers extents, min, max and methods such as
/// Contains and Encapsulate.
/// </summary>
public struct Bounds
{
    public Vector3 center, size;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Min(float a, float b) => a < b ? a : b;
    public static int Min(int a, int b) => a < b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0f, 1f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
}

public static class Random
{
    /// <summary>
    /// Draws from an unseeded System.Random with no way to set a seed, unlike Unity's Random, whose
    /// sequence can be seeded.
    /// </summary>
    static readonly System.Random s_random = new System.Random();
    public static int Range(int min, int max) => max <= min ? min : s_random.Next(min, max);
}

public class Collider : Component
{
    public bool enabled { get; set; } = true;
    internal override void CopyFrom(Component src) => enabled = ((Collider)src).enabled;
}

public class BoxCollider : Collider
{
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;

    internal override void CopyFrom(Component src)
    {
        base.CopyFrom(src);
        center = ((BoxCollider)src).center;
        size = ((BoxCollider)src).size;
    }
}

/// <summary>
/// Holds only the hit collider here; Unity's RaycastHit also reports the hit point, normal and
/// distance.
/// </summary>
public struct RaycastHit
{
    public Collider collider { get; set; }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }
