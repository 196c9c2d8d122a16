using System.IO;
using System.Linq;
using Braveland.GameData;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine, an empty save folder and a new game, and plays the example's scenes.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        Host.buildScene = Scenes.Build;
        Host.dataPath = Path.Combine(Path.GetTempPath(), "game-tests");
        if (Directory.Exists(Host.dataPath))
        {
            Directory.Delete(Host.dataPath, true);
        }
        Random.InitState(1);
        // A boot scene narrows the static language list; a new handler makes the next load offer the full list.
        Localization.LoadLanguages += delegate { };
        Localization.currentLocale = SystemLanguage.English;
        Load("");
        Save.Current.FromElementary(null);
    }

    protected static void Load(string scene)
    {
        Host.LoadLevel(scene);
    }

    protected static void Frames(int count)
    {
        Program.Frames(count);
    }

    protected static void Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Execute(line);
        }
    }

    protected static GameObject Find(string name)
    {
        return Host.sceneObjects.LastOrDefault(o => o.name == name);
    }

    protected static T Find<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }
}
