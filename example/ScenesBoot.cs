using UnityEngine;

public static partial class Scenes
{
    public static void Boot()
    {
    }

    public static void Preview()
    {
    }

    public static void LoaderScene()
    {
    }

    public static void MainMenu()
    {
    }

}
