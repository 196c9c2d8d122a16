using Braveland.Book2;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The book's boot scene: English only, then the loader.
    /// </summary>
    public static void Boot()
    {
        Make.Add<LoaderBookScreen>("LoaderBookScreen").allowedLanguages = new[] { SystemLanguage.English };
    }

    public static void Preview()
    {
        Make.Add<LoaderPreviewScreen>("LoaderPreviewScreen");
    }

    /// <summary>
    /// The loader's camera with its square background in front.
    /// </summary>
    public static void LoaderScene()
    {
        var camera = Make.Camera("Main Camera", 5f);
        var loader = camera.gameObject.AddComponent<Braveland.Book2.LoaderMain>();
        loader.background = Make.Add<BackgroundSprite>("background", camera.transform, 0f, 0f, 100f);
        loader.background.size = new Vector2(16f, 16f);
    }

    /// <summary>
    /// A 24 x 15 background image (hidden until fitted) with its items laid out in image units, the settings button and popup.
    /// </summary>
    public static void MainMenu()
    {
        Make.Camera("Main Camera", 5f).gameObject.AddComponent<PPGraphicsCore>();
        var menu = Make.Add<Braveland.Book2.MainMenuScreen>("MainMenuScreen");
        menu.background = Make.Add<BackgroundSprite>("background", menu.transform, 0f, 0f, 10f);
        menu.background.size = new Vector2(24f, 15f);
        menu.background.enabled = false;
        menu.backgroundItems = Make.Object("backgroundItems", menu.transform).transform;
        var bundle = new PPSpriteBundle().Add("idle", 8, 10f, 256, 256);
        Make.Sprite<PPSprite>("castle", menu.backgroundItems, bundle, "idle", -6f, 3f);
        Make.Sprite<PPSprite>("dragon", menu.backgroundItems, bundle, "idle", 9f, -4.5f);
        menu.settingsButton = Make.Button<PPSpriteButton>("settingsButton", menu.transform, 6f, 4f);

        var popup = Make.Add<MainMenuSettingsPopup>("MainMenuSettingsPopup");
        popup.opacityController = Make.Fader(popup.gameObject, null, 0f, Make.Text("title", popup.transform, "Settings", 0f, 2f));
        Make.Button<PPSpriteButton>("closeButton", popup.transform, 3f, 2f, popup.gameObject, "Close");
        menu.settingsPopup = Make.Prefab(popup);
    }
}
