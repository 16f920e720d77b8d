// A plain stand-in for the Unity engine and its leaderboard (Social) API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class HideInInspector : Attribute { }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public class GameObject
{
    public static List<GameObject> all = new();
    /// <summary>
    /// Any tag is accepted here; Unity throws for a tag the project does not define.
    /// </summary>
    public string name, tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    /// <summary>
    /// Only sets the flag; Unity would also run OnEnable or OnDisable on the object's scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    /// <summary>
    /// A method that no script has is skipped silently, unlike Unity, which logs an error by
    /// default.
    /// </summary>
    public void SendMessage(string method, object value) => components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Call(method, value));
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.tag == tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public float heading;

    /// <summary>
    /// Keeps only the y angle as a heading; Unity rotates about all three axes.
    /// </summary>
    public void Rotate(Vector3 euler) => heading += euler.y;

    public void Translate(Vector3 v)
    {
        double r = heading * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
        position += new Vector3((float)(v.x * c + v.z * s), v.y, (float)(v.z * c - v.x * s));
    }
}

public class Collider : Component { }
public class AudioClip { public string name; }

public class Animator : Component
{
    public void SetBool(string name, bool value) => Debug.Log($"Animator {gameObject.name}: {name} = {value}");
}

public class AudioSource : Component
{
    public AudioClip clip;
    public void Play() => Debug.Log("Sound: " + clip.name);
}

public class Camera : Component
{
    /// <summary>
    /// With no active MainCamera this throws, unlike Unity, which gives null.
    /// </summary>
    public static Camera main => GameObject.all.First(g => g.activeSelf && g.tag == "MainCamera").GetComponent<Camera>();
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class MonoBehaviour : Component
{
    public bool enabled = true;
    internal bool awoken, started;

    internal object Call(string method, params object[] args) =>
        GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(this, args);

    List<string> stops = new();
    public void StopCoroutine(string method) => stops.Add(method);

    public void StartCoroutine(string method)
    {
        int run = stops.Count;
        Engine.Step((IEnumerator)Call(method), () => !stops.Skip(run).Contains(method));
    }

    public void Invoke(string method, float time) => Engine.At(time, () => Call(method));
}

public static class Engine
{
    static List<(float at, Action act)> timers = new();

    public static void Clear()
    {
        GameObject.all.Clear();
        timers.Clear();
    }

    internal static void At(float delay, Action act) => timers.Add((Time.time + delay, act));

    internal static void Step(IEnumerator routine, Func<bool> live)
    {
        if (live() && routine.MoveNext())
        {
            // Only WaitForSeconds yields work here; Unity also accepts null and other yield
            // instructions.
            At(((WaitForSeconds)routine.Current).seconds, () => Step(routine, live));
        }
    }

    static void Each(Func<MonoBehaviour, bool> which, Action<MonoBehaviour> act) =>
        GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(which).ToList().ForEach(act);

    public static void Frame()
    {
        Each(s => !s.awoken, s => { s.awoken = true; s.Call("Awake"); });
        Each(s => s.enabled && !s.started, s => { s.started = true; s.Call("Start"); });
        foreach (var method in new[] { "FixedUpdate", "Update", "LateUpdate" })
        {
            Each(s => s.enabled, s => s.Call(method));
        }
        Time.time += Time.deltaTime;
        for (int i; (i = timers.FindIndex(t => t.at <= Time.time + 1e-4f)) >= 0;)
        {
            var act = timers[i].act;
            timers.RemoveAt(i);
            act();
        }
    }
}

public static class Time { public static float deltaTime = 0.02f, time; }
public static class Screen { public static int width = 800; }
public static class Handheld { public static void Vibrate() => Debug.Log("Vibrate"); }
public enum KeyCode { LeftArrow, RightArrow }

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class Input
{
    public static bool mouse;
    public static Vector3 mousePosition;
    public static HashSet<KeyCode> keys = new();
    public static bool GetMouseButton(int button) => mouse;
    public static bool GetKey(KeyCode key) => keys.Contains(key);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Log(message);
}

public static class PlayerPrefs
{
    const string file = "PlayerPrefs.txt";
    static IEnumerable<string[]> Pairs() => File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')) : new string[0][];
    public static int GetInt(string key, int value = 0) => Pairs().Where(p => p[0] == key).Select(p => int.Parse(p[1])).DefaultIfEmpty(value).First();
    public static void SetInt(string key, int value) => File.WriteAllLines(file, Pairs().Where(p => p[0] != key).Select(p => p[0] + "=" + p[1]).Append(key + "=" + value));
}

public static class Social
{
    public static void ReportScore(long score, string board, Action<bool> callback)
    {
        Debug.Log($"Leaderboard {board}: {score}");
        // Always reports success at once; Unity passes whether the platform accepted the score.
        callback(true);
    }
}
