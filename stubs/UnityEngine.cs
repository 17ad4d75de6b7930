// Stand-in for the Unity engine: only the members the game's scripts and the example call.
// No rendering and no physics; PlayerLoop is the stand-in's own form of Unity's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public Vector2 normalized => ((Vector3)this).normalized;
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    /// <summary>
    /// A zero vector gives NaN components here, unlike Unity, which returns the zero vector.
    /// </summary>
    public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));
    public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
}

public record struct Color(float r, float g, float b);

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Pow(float f, float p) => MathF.Pow(f, p);
}

public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Screen { public static int width, height; }

public static class Input
{
    // Set by the example: the pointer in screen pixels and whether the button is held.
    public static Vector3 mousePosition;
    public static bool buttonHeld;
    internal static bool heldLastFrame;
    /// <summary>
    /// The button argument is ignored here, so every button reads the one held flag, unlike Unity,
    /// which tracks each button apart.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => buttonHeld && !heldLastFrame;
    public static bool GetMouseButton(int button) => buttonHeld;
    public static bool GetMouseButtonUp(int button) => !buttonHeld && heldLastFrame;
}

public static class Application
{
    static string path;
    public static string persistentDataPath
    {
        get => Directory.CreateDirectory(path ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "/Bubbles").FullName;
        // Unity's persistentDataPath can only be read; here a setter lets the tests point it at
        // another folder.
        set => path = value;
    }
}

public static class PlayerPrefs
{
    static string FilePath => Application.persistentDataPath + "/prefs.json";
    static Dictionary<string, int> Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new();
    public static int GetInt(string key, int defaultValue) => Read().GetValueOrDefault(key, defaultValue);
    public static void SetInt(string key, int value)
    {
        var prefs = Read();
        prefs[key] = value;
        File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
    }
}

public static class JsonUtility
{
    static readonly JsonSerializerOptions options = new() { IncludeFields = true };
    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, options);
    public static T FromJson<T>(string json)
    {
        try { return JsonSerializer.Deserialize<T>(json, options); }
        catch (JsonException e) { throw new ArgumentException(e.Message, e); }
    }
}

public class GameObject
{
    public bool activeSelf = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject() { transform = new Transform { gameObject = this }; }
    /// <summary>
    /// Only the flag changes here, and PlayerLoop still runs Update on the behaviours of an
    /// inactive object, unlike Unity, which stops them.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour behaviour) PlayerLoop.behaviours.Add(behaviour);
        return component;
    }

    // Instantiate's copy: the components and children, under parent.
    internal GameObject Copy(Transform parent)
    {
        var copy = new GameObject();
        copy.transform.position = transform.position;
        copy.transform.SetParent(parent);
        components.ForEach(c => copy.Add(c.Clone()));
        transform.children.ForEach(child => child.gameObject.Copy(copy.transform));
        return copy;
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    /// <summary>
    /// Inactive children are searched here too, unlike Unity, whose default call skips them.
    /// </summary>
    public T[] GetComponentsInChildren<T>() =>
        gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
    /// <summary>
    /// This is a shallow copy: references to the original's own components are not remapped to the
    /// copy as Unity's Instantiate does.
    /// </summary>
    internal Component Clone() => (Component)MemberwiseClone();
    public static T Instantiate<T>(T original, Transform parent) where T : Component => original.gameObject.Copy(parent).GetComponent<T>();
}

public class Transform : Component
{
    // World-space; the rotation is one angle about z in degrees, kept in [0, 360).
    public Vector3 position;
    public Transform parent;
    internal readonly List<Transform> children = new();
    float angle;

    public Vector3 eulerAngles { get => new Vector3(0, 0, angle); set => angle = (value.z % 360 + 360) % 360; }

    public Vector3 up
    {
        get => new Vector3(-MathF.Sin(angle * MathF.PI / 180), MathF.Cos(angle * MathF.PI / 180), 0);
        set => eulerAngles = new Vector3(0, 0, MathF.Atan2(-value.x, value.y) * 180 / MathF.PI);
    }

    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        parent?.children.Add(this);
    }
}

public class SpriteRenderer : Component { public Color color; }

public class Rigidbody2D : Component { public Vector2 velocity; } // only held: no physics moves it

public record WaitForSeconds(float seconds);

public class MonoBehaviour : Component { public void StartCoroutine(IEnumerator routine) => PlayerLoop.Step(routine); }

public static class PlayerLoop
{
    public static float time;
    internal static readonly List<MonoBehaviour> behaviours = new();
    static readonly HashSet<MonoBehaviour> started = new();
    static readonly List<(IEnumerator routine, float resumeAt)> coroutines = new();

    // One frame of 1/60 s: Start on each new behaviour, Update on each, then the due coroutines.
    public static void Frame()
    {
        time += 1f / 60;
        behaviours.Where(started.Add).ToList().ForEach(b => Call(b, "Start"));
        behaviours.ToList().ForEach(b => Call(b, "Update"));
        coroutines.ToList().ForEach(c => { if (time >= c.resumeAt && coroutines.Remove(c)) Step(c.routine); });
        Input.heldLastFrame = Input.buttonHeld;
    }

    public static void Run(float seconds)
    {
        for (float end = time + seconds; time < end;) Frame();
    }

    // Sends a message such as OnApplicationQuit to every behaviour by name, as Unity does.
    public static void Send(string message, params object[] args) => behaviours.ForEach(b => Call(b, message, args));

    // Drops the loaded scene so that a new one can be loaded.
    public static void Clear()
    {
        behaviours.Clear();
        started.Clear();
        coroutines.Clear();
        Input.buttonHeld = Input.heldLastFrame = false;
    }

    internal static void Step(IEnumerator routine)
    {
        // Only a WaitForSeconds may be yielded here; a yield of null fails, where Unity waits one
        // frame.
        if (routine.MoveNext()) coroutines.Add((routine, time + ((WaitForSeconds)routine.Current).seconds));
    }

    static void Call(MonoBehaviour behaviour, string method, params object[] args) =>
        behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
}
