// Stands in for Unity's engine (no Unity here): 2D bodies, forces and box colliders, with no collision response.
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Bodies get no gravity in this stub, unlike Unity, where a Rigidbody2D falls by default.
/// </summary>
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity;
}

public class ConstantForce2D : Component
{
    public Vector2 relativeForce;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
    internal virtual Vector2 Size => new Vector2(0, 0);
    // Centred on position, size times the absolute scale; rotation is left out.
    public Bounds bounds => new Bounds(transform.position, transform.Scaled(Size));
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
    internal override Vector2 Size => size;
}

public class Collision2D
{
    public GameObject gameObject { get; }
    internal Collision2D(GameObject other) => gameObject = other;
}

public static class Physics2D
{
    public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
    {
        var area = new Bounds((pointA + pointB) * 0.5f, new Vector3(Mathf.Abs(pointA.x - pointB.x), Mathf.Abs(pointA.y - pointB.y), 0));
        return Engine.Active<Collider2D>().Where(c => Overlap(area, c.bounds)).ToArray();
    }

    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Engine.Active<Collider2D>().Where(c =>
    {
        float dx = Mathf.Clamp(point.x, c.bounds.min.x, c.bounds.max.x) - point.x, dy = Mathf.Clamp(point.y, c.bounds.min.y, c.bounds.max.y) - point.y;
        return dx * dx + dy * dy <= radius * radius;
    }).ToArray();

    internal static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
}

// The game has no 3D bodies: there is never one to find.
public class Collider : Component { }

public static class Physics
{
    public static Collider[] OverlapSphere(Vector3 position, float radius) => new Collider[0];
}
