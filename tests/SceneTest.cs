/*
 * Base class for the scene tests. Its constructor resets the engine's global state and seeds
 * Random before each test, and its helpers place prefab copies, make warriors and gather active
 * components.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The stand-in's state is global: each test runs alone, on a fresh scene.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Random.InitState(1);
    }

    protected static GameObject Spawn(GameObject prefab, float x, float y = 0, float degrees = 0) =>
        Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.Euler(0, 0, degrees));

    /// <summary>
    /// Each call builds a fresh warrior prefab, then places a copy at x, y facing +x.
    /// </summary>
    protected static Hero Warrior(float x, float y = 0, int speed = 0, int health = 40) =>
        Spawn(Scenes.Hero("Warrior", 10, health, speed), x, y).GetComponent<Hero>();

    protected static T[] All<T>() => Engine.Active<T>().ToArray();

    protected static GameController Game()
    {
        Scenes.Start();
        return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }
}
