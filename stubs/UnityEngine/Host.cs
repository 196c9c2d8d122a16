// Stand-in for the Unity engine: the player loop, level loading and assets, driven by the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Host
{
    public static Action<string> buildScene;
    public static readonly Dictionary<string, Object> resources = new();
    public static string dataPath = Path.Combine(Path.GetTempPath(), "persistent");
    internal static readonly List<GameObject> scene = new();
    internal static readonly List<Object> doomed = new();
    internal static List<MonoBehaviour> deferred;
    internal static bool inFrame, loading;
    internal static string pendingLevel;

    public static IEnumerable<GameObject> sceneObjects => scene.ToArray();
    public static void PressKeys(params KeyCode[] keys) => Input.pressed.UnionWith(keys);

    // Start (once, before the first Update), Update, coroutines, LateUpdate; then destroys, level load, keys up.
    public static void Frame(float deltaTime)
    {
        // The value is used as given, with no cap like Unity's Time.maximumDeltaTime.
        Time.deltaTime = deltaTime;
        Time.now += deltaTime;
        Time.frameCount++;
        Input.keys.UnionWith(Input.pressed);
        Input.pressed.Clear();
        List<MonoBehaviour> all = scene.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        inFrame = true;
        try
        {
            foreach (MonoBehaviour b in all.Where(b => b.live && !b.started))
            {
                b.started = true;
                if (b.Send("Start") is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            }
            Send(all, "Update");
            all.ForEach(b => b.Tick());
            Send(all, "LateUpdate");
        }
        finally
        {
            inFrame = false;
        }
        for (; doomed.Count > 0; doomed.RemoveAt(0))
        {
            Object.Kill(doomed[0]);
        }
        if (pendingLevel != null)
        {
            LoadLevel(pendingLevel);
        }
        Input.keys.Clear();
    }

    static void Send(List<MonoBehaviour> all, string message)
    {
        foreach (MonoBehaviour b in all.Where(b => b.live && b.started))
        {
            b.Send(message);
        }
    }

    // Destroys all but DontDestroyOnLoad roots, builds the level, then Awake for all, OnEnable for all.
    public static void LoadLevel(string name)
    {
        pendingLevel = null;
        loading = true;
        try
        {
            scene.Where(go => go.tr.parentT == null && !go.keep).ToList().ForEach(Object.Kill);
            Application.loadedLevelName = name;
            deferred = new();
            buildScene?.Invoke(name);
        }
        finally
        {
            List<MonoBehaviour> built = deferred ?? new List<MonoBehaviour>();
            deferred = null;
            MonoBehaviour.Wake(built);
            loading = false;
        }
    }

    public static void MakePrefab(GameObject root)
    {
        var all = new List<Transform>();
        root.Collect(all, true);
        all.ForEach(t => scene.Remove(t.go));
        all.ForEach(t => t.go.prefab = true);
    }

    public static void Reset()
    {
        scene.ToList().ForEach(Object.Kill);
        doomed.Clear();
        resources.Clear();
        PlayerPrefs.DeleteAll();
        Input.pressed.Clear();
        Input.keys.Clear();
        Time.deltaTime = 0;
        Time.now = 0;
        Time.frameCount = 0;
        Application.loadedLevelName = "";
        pendingLevel = null;
        Screen.SetResolution(1024, 768, false);
    }
}
