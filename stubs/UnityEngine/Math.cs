// Stands in for Unity's engine (no Unity here): vectors, rotations, colours, bounds and random numbers.
namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public float magnitude => Mathf.Sqrt(x * x + y * y);
    public static Vector2 ClampMagnitude(Vector2 vector, float maxLength) => vector.magnitude > maxLength ? vector * (maxLength / vector.magnitude) : vector;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
    /// <summary>
    /// A zero vector gives NaN components here, while Unity returns a zero vector when the
    /// magnitude is very small.
    /// </summary>
    public Vector3 normalized => this * (1 / magnitude);
    public void Normalize() => this = normalized;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    // Degrees from 0 to 360, Unity's order: z, then x, then y.
    public Vector3 eulerAngles
    {
        get => new Vector3(
            Degrees(System.MathF.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(Mathf.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(Mathf.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
        set => this = Euler(value.x, value.y, value.z);
    }

    static float Degrees(float radians) => (radians * Mathf.Rad2Deg + 360) % 360;

    public static Quaternion Euler(float x, float y, float z) => Turn(new Vector3(0, 1, 0), y) * Turn(new Vector3(1, 0, 0), x) * Turn(new Vector3(0, 0, 1), z);

    static Quaternion Turn(Vector3 axis, float degrees)
    {
        float half = degrees / Mathf.Rad2Deg / 2, sin = System.MathF.Sin(half);
        return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, System.MathF.Cos(half));
    }

    /// <summary>
    /// A zero forward, or upwards parallel to forward, gives NaN components here, while Unity
    /// returns the identity rotation for a zero forward vector.
    /// </summary>
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        var f = forward.normalized;
        var r = Vector3.Cross(upwards, f).normalized;
        var u = Vector3.Cross(f, r);
        float s;
        if (r.x + u.y + f.z > 0)
        {
            s = Mathf.Sqrt(r.x + u.y + f.z + 1) * 2;
            return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
        }
        if (r.x > u.y && r.x > f.z)
        {
            s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2;
            return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
        }
        if (u.y > f.z)
        {
            s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2;
            return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
        }
        s = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
        return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var axis = new Vector3(q.x, q.y, q.z);
        var t = Vector3.Cross(axis, v) * 2;
        return v + t * q.w + Vector3.Cross(axis, t);
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
}

public struct Bounds
{
    public Vector3 center, size;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    public Vector3 min => center - size * 0.5f;
    public Vector3 max => center + size * 0.5f;
}

public static class Mathf
{
    public const float Rad2Deg = 180 / System.MathF.PI;
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static int CeilToInt(float f) => (int)System.MathF.Ceiling(f);
    public static float Sqrt(float f) => System.MathF.Sqrt(f);
    public static float Atan2(float y, float x) => System.MathF.Atan2(y, x);
    public static float Abs(float f) => System.MathF.Abs(f);
}

public static class Random
{
    static System.Random random = new System.Random();
    public static void InitState(int seed) => random = new System.Random(seed);
    // Floats: max included. Ints: max left out.
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)(random.Next() / (double)(int.MaxValue - 1)) * (maxInclusive - minInclusive);
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}
