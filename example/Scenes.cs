using System;
using System.Collections.Generic;
using UnityEngine;

// The scenes of the game, built in code as their scene files would hold them.
public static partial class Scenes
{
    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        { "boot", Boot },
        { "preview", Preview },
        { "loader", LoaderScene },
        { "mainmenu", MainMenu },
        { "worldmap", WorldMapScene },
        { "battle", Battle },
    };

    /// <summary>
    /// Builds the named scene; every level, even the empty one (""), has the assets.
    /// </summary>
    public static void Build(string name)
    {
        Assets();
        Items();
        Action build;
        if (table.TryGetValue(name, out build))
        {
            build();
        }
        else if (name != "")
        {
            Debug.LogError("No scene " + name);
        }
    }
}
