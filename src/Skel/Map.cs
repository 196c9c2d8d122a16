// SKELETON: signatures only; the world map, popup and boot issues replace this file with real classes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Braveland.GameData;

public class WorldMap : MonoBehaviour
{
    public static WorldMap current { get; private set; }
    public static bool animateOpacity;
    public bool itemsTutorial;
    public BattleTutorialMessageArrow tutorialMessageArrowPrototype;
    public ArmyPopup armyPopupPrototype;
    public WorldMapSceneBuilder builder;
    public WorldMapScript script;
    public Transform nodesContainer;
    public void UnlockMap() { }
    public YieldInstruction ShowCreatureReward(string text, CreatureMetadata creature, int count) { return null; }
    public YieldInstruction ShowSpellReward(string text, Spell spell) { return null; }
    public YieldInstruction ShowItemReward(string text, Item item, PPSpriteBundle iconBundle, string iconSprite) { return null; }
}

public class Node : MonoBehaviour
{
    public void SetHasHero(bool hasHero) { }
}

public class VisualScript : MonoBehaviour { }

public static class Chat
{
    public static bool skipChats;
}

public static class Loader
{
    public static void LoadMain(string name) { }
    public static void FinishLoadingMain() { }
    public static void LoadLevel(string name) { }
}

public static class Easings
{
    public static float easeInOutCubic(float start, float end, float value) { return end; }
}

namespace Braveland.CoreHacks
{
    public static class VectorExtensions
    {
        public static float Normalize(this Vector2 v, out Vector2 normalized) { normalized = v; return 0f; }
    }
}

public class Popup : MonoBehaviour
{
    public PPOpacityController opacityController;
    public bool isVisible { get; private set; }
    protected virtual void OnConfigure() { }
    protected virtual void OnAppear() { }
    protected virtual void OnOpen() { }
    protected virtual void OnClose() { }
    protected virtual void OnDestroy() { }
    public void Close() { }
    public void Close(PPButtonBase button) { }
}

public class ArmyPopup : Popup
{
    protected bool _locked;
    protected bool _tutorial;
}

public class HeroSlotView : MonoBehaviour
{
    public PPButtonBase button;
    public PlayerItemSlot slot;
}

public class HeroItemView : MonoBehaviour
{
    public PPButtonBase iconButton;
    public PPButtonBase itemButton;
    public PPButtonBase sellButton;
    public bool isNew;
    public PPSprite itemImage;
}

public class HeroPopup : Popup
{
    public PPButtonBase okButton;
    public PPButtonBase armyButton;
    public HeroItemsPopup itemsPopupPrototype;
    protected bool _locked;
    protected List<HeroSlotView> _slots = new List<HeroSlotView>();
    protected virtual void StartLogic() { }
    protected IEnumerator WaitForItems(HeroItemsPopup popup) { yield break; }
}

public class HeroItemsPopup : Popup
{
    public PPButtonBase okButton;
    public PlayerItemSlot slot;
    protected List<HeroItemView> _items = new List<HeroItemView>();
    protected HeroItemView _acceptedItem;
}

public class CreditsPopup : Popup { }

public class MainMenuSettingsPopup : Popup { }

public class Tooltip : MonoBehaviour
{
    public PPTextMesh textMesh;
    public string text;
    protected virtual void Configure() { }
    protected virtual void Cleanup() { }
    protected virtual void Invert(bool invertX, bool invertY) { }
    protected virtual void InvertContent(bool invertX, bool invertY) { }
}

public class BattleTutorialMessageArrow : MonoBehaviour
{
    public bool right;
    public bool down;
    public string text;
    public void Close() { }
}

public static class BattleTutorialLogic
{
    public static string GetMessage(string key) { return key; }
}

public class LoadLocalesEventArgs : EventArgs
{
    public Dictionary<SystemLanguage, string> locales;
}

public static class Localization
{
    public static event EventHandler<LoadLocalesEventArgs> LoadLanguages;
    public static SystemLanguage currentLocale { get; set; }
    public static string GetMessage(string key) { return key; }
    public static string GetMessageFormat(string key, params object[] args) { return key; }
}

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
