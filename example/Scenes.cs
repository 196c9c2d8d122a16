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

    public static void Build(string name)
    {
        Action build;
        if (!table.TryGetValue(name, out build))
        {
            Debug.LogError("No scene " + name);
            return;
        }
        build();
    }
}
