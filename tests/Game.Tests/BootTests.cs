/*
 * Runs the boot flows and the main menu frame by frame at chosen screen sizes. Each test checks
 * which level is reached, which locale is loaded, that the product id moves from 0 to 1, and how
 * BackgroundSprite crops its picture to the screen. The constructor sets the product id to 0 so
 * every test can see the switch. Fits rounds the uv rectangle and the background size to three
 * decimals before comparing, which is why the data uses values such as 0.083 and 13.333.
 */
using System;
using System.Linq;
using Braveland.GameData;
using UnityEngine;
using Xunit;

public class BootTests : SceneTest
{
    public BootTests()
    {
        ProductsManager.CurrentProductId = 0;
    }

    [Theory]
    [InlineData(2048, 1024, 0f, 0.25f, 1f, 0.5f, 22f)]
    [InlineData(768, 1024, 0.125f, 0f, 0.75f, 1f, 9.5f)]
    public void BookBootConfiguresThenLoaderFitsItsBackgroundAndGoesOnToTheMainMenu(int width, int height, float x, float y, float w, float h, float sizeX)
    {
        PlayerPrefs.SetInt("ResolutionWidth", width);
        PlayerPrefs.SetInt("ResolutionHeight", height);
        Load("boot");
        // One frame for the boot scene and one for the loader; the next frame reaches the main
        // menu.
        Frames(2);
        Assert.Equal("loader", Application.loadedLevelName);
        Fits(Find<BackgroundSprite>("background"), x, y, w, h, sizeX, 12f);

        Frames(1);
        Assert.Equal("mainmenu", Application.loadedLevelName);
        Assert.False(Loader.isLoadingMain);
        Assert.Equal(new[] { SystemLanguage.English }, Localization.locales.Keys);
        Assert.Equal(width, Screen.width);
        Assert.Equal(1, ProductsManager.CurrentProductId);
    }

    [Fact]
    public void PreviewBootIsRussianOnlyAndLoadsTheMainMenuTheFrameAfterFinishing()
    {
        Loader.LoadMain("preview");
        Frames(1);
        Assert.False(Loader.isLoadingMain);
        Assert.Equal(new[] { SystemLanguage.Russian }, Localization.locales.Keys);
        Assert.Equal(SystemLanguage.Russian, Localization.currentLocale);
        Assert.Equal(1, ProductsManager.CurrentProductId);
        Assert.Equal("preview", Application.loadedLevelName);

        Frames(1);
        Assert.Equal("mainmenu", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(2048, 1024, 0f, 0.1f, 1f, 0.8f, 20f, 0.833f)]
    [InlineData(1024, 768, 0.083f, 0f, 0.833f, 1f, 13.333f, 0.667f)]
    public void MainMenuCropsItsBackgroundScalesItsItemsAndOpensSettings(int width, int height, float x, float y, float w, float h, float sizeX, float scale)
    {
        Screen.SetResolution(width, height, false);
        Load("mainmenu");
        Frames(1);
        var background = Find<BackgroundSprite>("background");
        Fits(background, x, y, w, h, sizeX, 10f);
        Assert.True(background.enabled);
        Assert.Equal(scale, (float)Math.Round(Find("backgroundItems").transform.localScale.x, 3));
        Assert.Equal(1, ProductsManager.CurrentProductId);

        Play("tap settingsButton");
        Assert.NotNull(Find("MainMenuSettingsPopup(Clone)"));
    }

    static void Fits(BackgroundSprite background, params float[] expected)
    {
        var uv = background.uvArea;
        var actual = new[] { uv.x, uv.y, uv.width, uv.height, background.backgroundSize.x, background.backgroundSize.y };
        Assert.Equal(expected, actual.Select(v => (float)Math.Round(v, 3)));
    }
}
