using System.Collections;
using UI = Braveland.Book2.UI;
using Braveland.GameData;
using UnityEngine;

public static partial class Scenes
{
    static readonly PPSpriteBundle MapArt = new PPSpriteBundle().Add("idle", 4, 8f, 64, 64).Add("idle_rare", 6, 12f, 64, 64)
        .Add("walk", 6, 12f, 64, 64).Add("tree", 1, 1f, 64, 96).Add("fill", 1, 1f, 200, 16);

    /// <summary>
    /// The map (3000 × 1536 from the view's corner at 0, 0), its hero on four nodes, two units, the bars,
    /// the debug panel, a level script with its event buttons, and the popup prefabs.
    /// </summary>
    public static void WorldMapScene()
    {
        // Six kinds of units, so that joins can overflow the five army slots.
        foreach (var unit in new[] { "Bandit", "Ghost", "Scout" })
        {
            if (!Host.resources.ContainsKey(unit))
            {
                Creature(unit, 5, 5);
            }
        }

        var camera = Make.Camera("camera", 420f, 512f, -384f);
        camera.gameObject.AddComponent<PPGraphicsCore>().originalCameraSize = 384f;
        camera.gameObject.AddComponent<WorldMapCameraConfiguration>();

        var view = Make.Add<WorldMapView>("view");
        view.size = new Vector2(3000f, 1536f);
        view.scrollSpeed = 300f;
        view.scrollRadius = 50f;
        view.worldCamera = camera;
        view.nodeVisibleRadius = 1200f;
        var nodes = Make.Object("nodes", view.transform);
        for (var i = 0; i < 4; ++i)
        {
            Make.Add<Node>("node" + i, nodes.transform, 300f + 600f * i, -700f - 200f * (i % 2));
        }

        var hero = Make.Sprite<PPSprite>("hero", view.transform, MapArt, "idle").gameObject.AddComponent<WorldMapHero>();
        hero.idleAnimation = "idle";
        hero.walkAnimation = "walk";
        hero.map = view;
        hero.speed = 300f;
        var wolf = Make.Sprite<PPSprite>("wolf", view.transform, MapArt, "idle", 700f, -500f);
        var tree = Make.Sprite<PPSprite>("tree", view.transform, MapArt, "tree", 500f, -450f);
        wolf.gameObject.AddComponent<WorldMapUnitRare>();
        tree.gameObject.AddComponent<WorldMapUnitRare>();
        MapFader("units", view.transform, wolf, tree);

        var map = Make.Add<WorldMap>("map");
        map.view = view;
        map.hero = hero;
        var script = Make.Add<ExampleMapScript>("script");
        var builder = Make.Add<WorldMapSceneBuilder>("builder");
        builder.map = map;
        builder.script = script;
        builder.nodes = nodes.transform;
        builder.minRareTime = 2f;
        builder.maxRareTime = 4f;

        var gold = Make.Add<WorldMapGoldBar>("goldBar", null, -400f, 350f);
        gold.goldText = gold.gameObject.AddComponent<TextMesh>();
        var xp = Make.Add<WorldMapXPBar>("xpBar", null, -200f, 350f);
        xp.levelText = Make.Add<TextMesh>("levelText", xp.transform);
        xp.xpText = Make.Add<TextMesh>("xpText", xp.transform, 50f);
        xp.xpFill = Make.Sprite<PPCroppedSprite>("xpFill", xp.transform, MapArt, "fill", 100f);

        DebugPanel();

        // The level script's events: buttons named after them.
        var events = new[] { "Join", "Spell", "Item", "Walk", "Gold", "XP", "Shake" };
        for (var i = 0; i < events.Length; ++i)
        {
            Make.Button<PPButtonBase>(events[i].ToLower(), null, -450f, 250f - 30f * i, script.gameObject, "On" + events[i] + "Tap");
        }

        var skills = Popup<Popup>("skillsPopup");
        var army = Popup<UI.ArmyPopup>("armyPopup");
        army.skillsButton = Make.Button<PPButtonBase>("skillsButton", army.transform, 100f, 200f);
        army.skillsButton.objectReference = Make.Prefab(skills).gameObject;
        map.armyPopupPrototype = Make.Prefab(army);

        var reward = Popup<RewardPopup>("rewardPopup");
        reward.message = Make.Text("message", reward.transform, "", 0f, 40f);
        reward.reward = Make.Text("reward", reward.transform);
        reward.icon = Make.Sprite<PPSprite>("icon", reward.transform, null, null, 0f, 100f);
        reward.okButton = Make.Button<PPButtonBase>("okButton", reward.transform, 0f, -100f);
        reward.opacityController.controllables = new MonoBehaviour[] { reward.message, reward.reward, reward.icon };
        map.rewardPopupPrototype = Make.Prefab(reward);

        var arrow = Make.Add<BattleTutorialMessageArrow>("tutorialArrow");
        map.tutorialMessageArrowPrototype = Make.Prefab(arrow);
    }

    static void DebugPanel()
    {
        var panel = Make.Add<WorldMapDebugPanel>("debug", null, 400f, 300f);
        panel.debugButton = MapFader("debugButton", panel.transform);
        panel.debugPanel = MapFader("debugPanel", panel.transform);
        panel.debugPanel.opacity = 0f;
        panel.debugButtonText = Make.Text("debugText", panel.debugButton.transform, "Debug");
        panel.debugButton.controllables = new MonoBehaviour[] { panel.debugButtonText };
        Make.Button<PPButtonBase>("buttonDebug", panel.debugButton.transform, 0f, 0f, panel.gameObject, "OnButtonDebugTap");
        var names = new[] { "CloseDebug", "Save1", "Load1", "Save2", "Load2", "Save3", "Load3", "Reset", "Unlock", "Ghost", "NoChats", "Crash" };
        for (var i = 0; i < names.Length; ++i)
        {
            Make.Button<PPButtonBase>("button" + names[i], panel.debugPanel.transform, 0f, -30f * i, panel.gameObject, "OnButton" + names[i] + "Tap");
        }

        panel.ghostText = Make.Text("ghostText", panel.debugPanel.transform, "Ghost", 100f, -270f);
        panel.noChatsText = Make.Text("noChatsText", panel.debugPanel.transform, "No chats", 100f, -300f);
        panel.difficulties = new PPButtonBase[3];
        for (var i = 0; i < 3; ++i)
        {
            panel.difficulties[i] = Make.Button<PPButtonBase>("difficulty" + i, panel.debugPanel.transform, 100f * i, -400f);
            panel.difficulties[i].index = i;
            panel.difficulties[i].gameObject.AddComponent<TextMesh>().text = "Difficulty " + (i + 1);
        }
    }

    static WorldMapOpacityController MapFader(string name, Transform parent, params MonoBehaviour[] controllables)
    {
        var fader = Make.Add<WorldMapOpacityController>(name, parent);
        fader.controllables = controllables;
        return fader;
    }

    /// <summary>
    /// A popup root, hidden by its own opacity controller until it fades in; Make.Prefab it once built.
    /// </summary>
    static T Popup<T>(string name) where T : Popup
    {
        var popup = Make.Add<T>(name);
        popup.opacityController = Make.Fader(popup.gameObject, null, 0f);
        return popup;
    }
}

/// <summary>
/// The level's script: each button named after an event runs it.
/// </summary>
public class ExampleMapScript : WorldMapScript
{
    static readonly string[] units = { "Peon", "ArcherVagabond", "Wulf", "Bandit", "Ghost", "Scout" };
    int _joined, _node;

    void OnJoinTap()
    {
        StartCoroutine(Event(JoinCommon(units[_joined++ % units.Length], 5, "Units join you")));
    }

    void OnSpellTap()
    {
        StartCoroutine(Event(AddSpell("Wizard.IceArrow", "You learn a spell")));
    }

    void OnItemTap()
    {
        StartCoroutine(Event(AddItem("Sword", "You find a sword")));
    }

    void OnGoldTap()
    {
        Save.Current.Player.Gold += 100;
    }

    void OnXPTap()
    {
        Save.Current.Player.XP += 150;
    }

    void OnShakeTap()
    {
        map.view.Shake(20f, 20f);
    }

    IEnumerator Event(object wait)
    {
        yield return wait;
        Debug.Log("event done");
    }

    /// <summary>
    /// The hero walks to the next node, the camera easing after him.
    /// </summary>
    void OnWalkTap()
    {
        StartCoroutine(Walk());
    }

    IEnumerator Walk()
    {
        var hero = map.hero;
        _node = (_node + 1) % map.nodesContainer.childCount;
        var next = map.nodesContainer.GetChild(_node).GetComponent<Node>();
        Vector2 from = hero.position, to = next.transform.position;
        hero.SetDirection(to - from);
        hero.SetWalking(1f);
        map.view.SetLimit(to.x);
        map.view.MoveTo(to);
        for (float d = 0f, length = (to - from).magnitude; d < length;)
        {
            yield return null;
            d = Mathf.Min(length, d + hero.speed * Time.deltaTime);
            hero.position = Vector2.Lerp(from, to, d / length);
        }
        hero.SetNode(next, hero.node, true);
        hero.SetIdle();
    }
}
