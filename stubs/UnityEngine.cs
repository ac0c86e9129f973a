// Stand-in for the Unity engine: only what the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // a destroyed object is null, as in Unity
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = new(original.name) { tag = original.tag };
        foreach (Component component in original.components)
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        Console.WriteLine($"spawned {copy.name} at {(Vector2)position}");
        PlayerLoop.objects.Add(copy);
        // Awake and Start run here at once; Unity calls Start later, before the copy's first
        // Update.
        PlayerLoop.Send(copy, "Awake");
        PlayerLoop.Send(copy, "Start");
        return copy;
    }

    public static void Destroy(Object obj)
    {
        // The object goes at once, where Unity destroys it at the end of the frame.
        obj.destroyed = true;
        PlayerLoop.objects.Remove(obj as GameObject);
        Console.WriteLine("destroyed " + obj.name);
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal List<Component> components = [];
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new() { gameObject = this };
    }

    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(routine);
}

public class Transform : Component
{
    Vector3 local;

    public Vector3 position
    {
        // Only the parent's position is added; Unity also applies the parent's rotation and scale.
        get => parent == null ? local : parent.position + local;
        set => local = parent == null ? value : value - parent.position;
    }

    public Transform parent
    {
        get;
        set
        {
            Vector3 keep = position;
            field = value;
            position = keep;
        }
    }
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public override string ToString() => $"({x:0.0}, {y:0.0})";
}

public struct Vector3(float x, float y)
{
    public float x = x, y = y;
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y);
}

public struct Quaternion { public static Quaternion identity; }

public record struct Color(float r, float g, float b);

public class Gradient
{
    public Color[] colors;
    /// <summary>
    /// Picks the nearest color key, where Unity blends between keys.
    /// </summary>
    public Color Evaluate(float time) => colors[(int)MathF.Round(time * (colors.Length - 1))];
}

public static class Time
{
    public static float time, deltaTime;
    public static int frameCount;
}

public static class Random
{
    static System.Random random;
    public static void InitState(int seed) => random = new System.Random(seed);
    public static int Range(int min, int max) => random.Next(min, max);
    public static float value => (float)random.NextDouble();

    public static Vector2 insideUnitCircle
    {
        get
        {
            float angle = value * 2 * MathF.PI, radius = MathF.Sqrt(value);
            return new(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
        }
    }
}

public class WaitForSeconds(float seconds) { internal float seconds = seconds; }

public class RequireComponent(Type type) : Attribute;

public class Sprite : Object;

public class AudioClip : Object { public float length; }

public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
}

public class SpriteRenderer : Behaviour { public Sprite sprite; }

public class Collider2D : Behaviour { public float radius = 0.5f; }

public class Animator : Behaviour
{
    // a bool parameter set true calls the method that its clip's event names
    public Dictionary<string, string> events = [];

    public void SetBool(string name, bool value)
    {
        if (value && events.TryGetValue(name, out string method))
        {
            PlayerLoop.Send(gameObject, method);
        }
    }
}

public class ParticleSystem : Component
{
    public struct Particle { public Color color; }
    public struct MainModule { public int maxParticles; }

    public MainModule main = new() { maxParticles = 1000 };
    Particle[] particles = [];

    public void Emit(int count) => particles = new Particle[particles.Length + count];

    public int GetParticles(Particle[] into)
    {
        // CopyTo throws when the array is shorter than the particle count; Unity copies only as
        // many as fit.
        particles.CopyTo(into, 0);
        return particles.Length;
    }

    public void SetParticles(Particle[] from, int size) => particles = from[..size];
}

// run by the host (the example), a frame at a time
public static class PlayerLoop
{
    public static List<GameObject> objects = [];
    internal static bool loadPending;
    static List<(IEnumerator routine, double left)> waiting = [];
    static HashSet<(Collider2D, Collider2D)> touching = [];

    public static void Load()
    {
        objects = [];
        waiting = [];
        touching = [];
        SceneManager.build();
        objects.ToList().ForEach(o => Send(o, "Awake"));
        objects.ToList().ForEach(o => Send(o, "Start"));
    }

    public static void Frame()
    {
        if (loadPending)
        {
            loadPending = false;
            Load();
        }
        Time.frameCount++;
        Time.time += Time.deltaTime;
        waiting = waiting.Select(w => (w.routine, w.left - Time.deltaTime)).ToList();
        Touch();
        // Update reaches disabled scripts and inactive objects too, which Unity skips.
        objects.ToList().ForEach(o => Send(o, "Update"));
        foreach (var wait in waiting.Where(w => w.left <= 0).ToList())
        {
            waiting.Remove(wait);
            Resume(wait.routine);
        }
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            waiting.Add((routine, (routine.Current as WaitForSeconds)?.seconds ?? 0));
        }
    }

    internal static void Send(GameObject target, string message, params object[] args)
    {
        foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList())
        {
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }
    }

    static void Touch()
    {
        Collider2D[] colliders = objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();
        // Any two enabled colliders within their summed radii fire enter and exit, in each
        // direction, with no Rigidbody2D or trigger flag needed as in Unity.
        HashSet<(Collider2D, Collider2D)> now = (from a in colliders from b in colliders
            where a.gameObject != b.gameObject && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius
            select (a, b)).ToHashSet();
        foreach (var (a, b) in touching.Except(now).ToList())
        {
            Send(a.gameObject, "OnTriggerExit2D", b);
        }
        foreach (var (a, b) in now.Except(touching).ToList())
        {
            Send(a.gameObject, "OnTriggerEnter2D", b);
        }
        touching = now;
    }
}
