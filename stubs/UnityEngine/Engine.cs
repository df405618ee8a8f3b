// Stands in for Unity's engine (no Unity here): time, input, screen, camera, sound, sprites, and the host's loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Time
{
    /// <summary>
    /// Here time is the number of fixed steps times 0.02 s, and each step runs FixedUpdate and
    /// Update once. In Unity, Update follows rendered frames and Time.time follows their timing.
    /// </summary>
    public static float time { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => System.Console.WriteLine(message);
}

public static class Input
{
    public static Vector3 mousePosition;
    internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    /// <summary>
    /// An axis that was never set gives 0 here, whereas Unity throws for an axis not set up in its
    /// input settings.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
}

public static class Screen
{
    public static int width, height;
}

public static class Application
{
    public static bool quitRequested;
    public static void Quit() => quitRequested = true;
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
}

// No sound device: Play only marks the source playing.
public class AudioSource : Behaviour
{
    public bool isPlaying;
    /// <summary>
    /// Here isPlaying never turns back to false, unlike Unity, where it does once the clip ends.
    /// </summary>
    public void Play() => isPlaying = true;
}

// Nothing is drawn: a sprite is its size and colour.
public class SpriteRenderer : Component
{
    public Color color = new Color(1, 1, 1, 1);
    public Vector2 size = new Vector2(1, 1);
    public Bounds bounds => new Bounds(transform.position, transform.Scaled(size));
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class WaitForFixedUpdate { }

// The host side: runs the scene the host builds, one fixed step at a time.
public static class Engine
{
    public const float step = 0.02f;
    static int steps;
    static readonly List<(float due, MonoBehaviour owner, System.Action action)> timers = new List<(float, MonoBehaviour, System.Action)>();
    static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

    public static void Reset()
    {
        GameObject.scene.Clear();
        timers.Clear();
        contacts.Clear();
        steps = 0;
        Time.time = 0;
        Application.quitRequested = false;
        Input.axes.Clear();
        SceneManager.pending = null;
    }

    // Prefabs are assets: out of the loop and of tag searches.
    public static void MakeAsset(GameObject prefab)
    {
        foreach (var g in prefab.Hierarchy())
            GameObject.scene.Remove(g);
    }

    public static void Run(float seconds)
    {
        for (int i = (int)System.Math.Round(seconds / step); i > 0; i--)
            Step();
    }

    public static void Step()
    {
        Time.time = (float)(++steps * (double)step);
        Behaviours().ForEach(Wake);
        Each("FixedUpdate");
        Simulate();
        Each("Update");
        foreach (var timer in timers.Where(t => t.due <= Time.time + 0.0005f).ToList())
        {
            timers.Remove(timer);
            if (!timer.owner.destroyed)
                timer.action();
        }
        if (SceneManager.pending != null)
        {
            var sceneName = SceneManager.pending;
            SceneManager.pending = null;
            GameObject.scene.ToList().ForEach(Object.Destroy);
            SceneManager.sceneBuilder(sceneName);
            Behaviours().ForEach(Wake);
        }
    }

    internal static List<T> Active<T>() => GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
    static List<MonoBehaviour> Behaviours() => Active<MonoBehaviour>().Where(b => b.enabled).ToList();

    // Start comes before a behaviour's first callback.
    static void Wake(MonoBehaviour behaviour)
    {
        if (!behaviour.started)
        {
            behaviour.started = true;
            behaviour.Call("Start", null);
        }
    }

    static void Each(string message) => Behaviours().ForEach(behaviour => Tell(behaviour, message, null));

    static void Tell(MonoBehaviour behaviour, string message, object value)
    {
        Wake(behaviour);
        behaviour.Call(message, value);
    }

    static void Send(GameObject target, string message, object value) => target.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Tell(behaviour, message, value));

    internal static void Later(float due, MonoBehaviour owner, System.Action action) => timers.Add((due, owner, action));

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            Later(Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0), owner, () => Resume(owner, routine));
    }

    // As in Unity, a collider moves with its object's or its parent's body; only different bodies touch.
    static Rigidbody2D Body(Collider2D collider) => collider.GetComponent<Rigidbody2D>() ?? collider.transform.parent?.GetComponent<Rigidbody2D>();

    static void Tell(Collider2D to, Collider2D other, string phase)
    {
        bool trigger = to.isTrigger || other.isTrigger;
        Send(to.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? other : new Collision2D(other.gameObject));
    }

    static void Simulate()
    {
        foreach (var body in Active<Rigidbody2D>())
        {
            var force = body.GetComponent<ConstantForce2D>();
            if (force != null)
                body.velocity += (Vector2)(body.transform.rotation * force.relativeForce) * step;
            // No gravity is applied here, unlike a dynamic Rigidbody2D in Unity, which falls
            // unless its gravity scale or the world gravity is zero.
            body.transform.position += (Vector3)(body.velocity * step);
        }
        var colliders = Active<Collider2D>();
        var touching = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                if (Body(a) != Body(b) && Physics2D.Overlap(a.bounds, b.bounds))
                    touching.Add((a, b));
            }
        foreach (var (a, b) in touching)
        {
            var phase = contacts.Contains((a, b)) ? "Stay2D" : "Enter2D";
            Tell(a, b, phase);
            Tell(b, a, phase);
        }
        foreach (var (a, b) in contacts.Where(pair => !touching.Contains(pair)))
        {
            Tell(a, b, "Exit2D");
            Tell(b, a, "Exit2D");
        }
        contacts = touching;
    }
}
