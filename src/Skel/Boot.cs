// SKELETON: signatures only; the boot issue replaces this file with real classes in their own files.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Braveland.GameData;

public class MainMenuSettingsPopup : Popup { }

public class BackgroundSprite : MonoBehaviour
{
    public Vector2 size { get { return Vector2.zero; } }
    public Rect uvArea { get; set; }
    public Vector2 backgroundSize { get; set; }
}

public static class ChangeResolutionScreen
{
    public static void ConfigureResolution() { }
}

public class LoaderMain : MonoBehaviour
{
    public BackgroundSprite background;
    protected virtual void ConfigureBackground(float newSize) { }
}

public class MainMenuScreen : MonoBehaviour
{
    public BackgroundSprite background;
    public PPButtonBase settingsButton;
    protected virtual void ConfigureSpecial() { }
}
