// Stand-in for the Unity engine: camera, text, screen, time, random, input, prefs, log, levels, resources.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

// Orthographic: the view is 2 × orthographicSize high, aspect times as wide, centred on the camera.
public class Camera : Behaviour
{
    [field: SerializeField] public float orthographicSize { get; set; } = 5;
    public float aspect => (float)Screen.width / Screen.height;
    /// <summary>
    /// No tag check: it takes the first enabled camera on an active object, unlike Unity, which
    /// needs the MainCamera tag.
    /// </summary>
    public static Camera main => Host.scene.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

    Vector3 half => new(orthographicSize * aspect, orthographicSize, 1);
    public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + Vector3.Scale(half, new(2 * position.x / Screen.width - 1, 2 * position.y / Screen.height - 1, position.z));
}

public class TextMesh : Component
{
    [field: SerializeField] public string text { get; set; }
    [field: SerializeField] public Color color { get; set; } = Color.white;
}

public static class Screen
{
    public static int width { get; private set; } = 1024;
    public static int height { get; private set; } = 768;

    public static void SetResolution(int width, int height, bool fullscreen)
    {
        // The new size applies at once and fullscreen is ignored, while Unity switches when the
        // current frame ends.
        Screen.width = width;
        Screen.height = height;
    }
}

public static class Time
{
    internal static double now;

    public static float deltaTime { get; internal set; }
    public static float time => (float)now;
    public static int frameCount { get; internal set; }
}

public static class Random
{
    static System.Random random = new System.Random();

    /// <summary>
    /// NextDouble stays below 1, so value and the float Range never reach their upper bound, which
    /// Unity includes.
    /// </summary>
    public static float value => (float)random.NextDouble();
    public static void InitState(int seed) => random = new System.Random(seed);
    public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Input
{
    internal static readonly HashSet<KeyCode> pressed = new(), keys = new();

    /// <summary>
    /// Keys from Host.PressKeys last for one frame only. So GetKey does not stay true while a key
    /// is held, as it does in Unity, and GetKeyDown returns the same as GetKey.
    /// </summary>
    public static bool GetKey(KeyCode key) => keys.Contains(key);
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
}

public enum KeyCode
{
    D, Alpha1, F6, F7, F8, LeftControl, RightControl, LeftAlt, RightAlt, LeftWindows, RightWindows
}

public enum SystemLanguage
{
    English, Russian
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, object> values = new();

    static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static void SetInt(string key, int value) => values[key] = value;
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteKey(string key) => values.Remove(key);
    public static void DeleteAll() => values.Clear();
}

public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
    public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    public static void LogException(Exception exception) => Console.Out.WriteLine("Error: " + exception);
}

public static class Application
{
    public static string loadedLevelName { get; internal set; } = "";
    public static string persistentDataPath => Host.dataPath;

    // Inside a frame or a level load, the level loads at the end of the frame; else at once.
    public static void LoadLevel(string name)
    {
        if (Host.inFrame || Host.loading)
        {
            Host.pendingLevel = name;
        }
        else
        {
            Host.LoadLevel(name);
        }
    }
}

public static class Resources
{
    public static Object Load(string path) => Host.resources.TryGetValue(path, out Object o) ? o : null;

    // A Component type is looked up on a GameObject entry.
    public static T Load<T>(string path) where T : Object => Load(path) is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : Load(path) as T;
}

public static class Gizmos
{
    public static Matrix4x4 matrix { get; set; }
    public static Color color { get; set; }

    public static void DrawCube(Vector3 center, Vector3 size)
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class SelectionBaseAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}
