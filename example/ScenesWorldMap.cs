/*
 * Builds the world map level: a camera and scrolling view with four nodes, the hero and two rare
 * units, the map and its builder, gold and XP bars, a debug panel, and buttons wired to
 * ExampleMapScript. It then makes prototypes for the army, reward, items, hero, level-up, credits
 * and tooltip popups. Some are stored on the map or on other popups; the others reach open buttons
 * through objectReference. Popup, Ok, Tab and MapFader build the shapes that repeat.
 * ExampleMapScript answers the buttons by starting script events, changing the save, opening
 * prototype copies or walking the hero to the next node.
 */
using System.Collections;
using System.Reflection;
using UI = Braveland.Book2.UI;
using Braveland.GameData;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Map art looked up by these names: idle and walk animations, a tree, the XP fill, the
    /// tutorial arrow and two tooltip backgrounds.
    /// </summary>
    static readonly PPSpriteBundle MapArt = new PPSpriteBundle().Add("idle", 4, 8f, 64, 64).Add("idle_rare", 6, 12f, 64, 64)
        .Add("walk", 6, 12f, 64, 64).Add("tree", 1, 1f, 64, 96).Add("fill", 1, 1f, 200, 16)
        .Add("arrow", 1, 1f, 48, 48).Add("tultip_0", 1, 1f, 500, 100).Add("tultip_1", 1, 1f, 500, 100);

    // The map (3000 × 1536 from the view's corner at 0, 0) with the hero on four nodes, units, bars, debug panel,
    // a level script with its event buttons, buttons that open the popups, and the popup prefabs.
    public static void WorldMapScene()
    {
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
            // Nodes step 600 to the right and alternate in y: node0 (300, -700), node1 (900,
            // -900), node2 (1500, -700), node3 (2100, -900).
            Make.Add<Node>("node" + i, nodes.transform, 300f + 600f * i, -700f - 200f * (i % 2));
        }

        // The hero component sits on its sprite object and switches between the idle and walk
        // animation names set below.
        var hero = Make.Sprite<PPSprite>("hero", view.transform, MapArt, "idle").gameObject.AddComponent<WorldMapHero>();
        hero.idleAnimation = "idle";
        hero.walkAnimation = "walk";
        hero.map = view;
        hero.speed = 300f;
        var units = new[] { Make.Sprite<PPSprite>("wolf", view.transform, MapArt, "idle", 700f, -500f), Make.Sprite<PPSprite>("tree", view.transform, MapArt, "tree", 500f, -450f) };
        // The wolf and the tree share one map fader, a separate units object under the view.
        MapFader("units", view.transform, units);
        units[0].gameObject.AddComponent<WorldMapUnitRare>();
        units[1].gameObject.AddComponent<WorldMapUnitRare>();

        var map = Make.Add<WorldMap>("map");
        map.view = view;
        map.hero = hero;
        var script = Make.Add<ExampleMapScript>("script");
        var builder = Make.Add<WorldMapSceneBuilder>("builder");
        // The builder receives the map, the script and the nodes container created above.
        builder.map = map;
        builder.script = script;
        builder.nodes = nodes.transform;
        builder.minRareTime = 2f;
        builder.maxRareTime = 4f;

        var gold = Make.Add<WorldMapGoldBar>("goldBar", null, -400f, 350f);
        // The gold text is a TextMesh on the bar itself, while the XP bar uses child objects;
        // xpText sits 50 to the right and the fill 100.
        gold.goldText = gold.gameObject.AddComponent<TextMesh>();
        var xp = Make.Add<WorldMapXPBar>("xpBar", null, -200f, 350f);
        xp.levelText = Make.Add<TextMesh>("levelText", xp.transform);
        xp.xpText = Make.Add<TextMesh>("xpText", xp.transform, 50f);
        xp.xpFill = Make.Sprite<PPCroppedSprite>("xpFill", xp.transform, MapArt, "fill", 100f);

        DebugPanel();

        var events = new[] { "Join", "Spell", "Item", "Walk", "Gold", "XP", "Shake" };
        for (var i = 0; i < events.Length; ++i)
        {
            // Each event button is named in lower case and sends On<Event>Tap to the script, so
            // the join button calls OnJoinTap; they stack 30 apart down from y 250.
            Make.Button<PPButtonBase>(events[i].ToLower(), null, -450f, 250f - 30f * i, script.gameObject, "On" + events[i] + "Tap");
        }

        // The skills popup is made a prefab once and shared by the army and hero tabs and the
        // level-up popup.
        var skills = Make.Prefab(Popup<Popup>("skillsPopup"));
        var army = Popup<UI.ArmyPopup>("armyPopup");
        army.skillsButton = Tab(army, skills);
        army.okButton = Ok(army);
        army.slots = new TextMesh[5];
        for (var i = 0; i < 5; ++i)
        {
            // The slot texts run 150 apart, armySlot0 at x -300 through armySlot4 at 300.
            army.slots[i] = Make.Add<TextMesh>("armySlot" + i, army.transform, 150f * i - 300f);
        }
        map.armyPopupPrototype = Make.Prefab(army);

        var reward = Popup<RewardPopup>("rewardPopup");
        reward.message = Make.Text("message", reward.transform, "", 0f, 40f);
        reward.reward = Make.Text("reward", reward.transform);
        reward.icon = Make.Sprite<PPSprite>("icon", reward.transform, null, null, 0f, 100f);
        reward.okButton = Ok(reward);
        // Popup created the controller with no controllables, so the message, reward text and icon
        // are listed here.
        reward.opacityController.controllables = new MonoBehaviour[] { reward.message, reward.reward, reward.icon };
        map.rewardPopupPrototype = Make.Prefab(reward);

        var arrow = Make.Sprite<PPSprite>("tutorialArrow", null, MapArt, "arrow");
        arrow.offset = new Vector2(24f, -24f);
        var message = arrow.gameObject.AddComponent<BattleTutorialMessageArrow>();
        message.arrow = arrow;
        message.message = Make.Text("tutorialMessage", arrow.transform, "", 150f, -80f);
        map.tutorialMessageArrowPrototype = Make.Prefab(message);

        var items = Popup<UI.HeroItemsPopup>("itemsPopup");
        items.okButton = Ok(items);
        // The row is a template whose fader has the items popup's controller as its parent.
        var row = Make.Add<HeroItemView>("row", items.transform);
        row.itemButton = row.gameObject.AddComponent<PPButtonBase>();
        row.iconButton = Make.Button<PPButtonBase>("iconButton", row.transform, -100f);
        row.sellButton = Make.Button<PPButtonBase>("sellButton", row.transform, 100f);
        row.itemImage = Make.Sprite<PPSprite>("image", row.iconButton.transform, null, null);
        Make.Fader(row.gameObject, items.opacityController, 1f, row.itemImage);
        // The template row is deactivated and kept in itemPrototype.
        row.gameObject.SetActive(false);
        items.itemPrototype = row;

        var heroPopup = Popup<UI.HeroPopup>("heroPopup");
        heroPopup.skillsButton = Tab(heroPopup, skills);
        heroPopup.okButton = Ok(heroPopup);
        heroPopup.armyButton = Make.Button<PPButtonBase>("armyButton", heroPopup.transform, -100f, 200f);
        heroPopup.itemsPopupPrototype = Make.Prefab(items);
        var slots = new[] { "weapon", "armor", "ring", "amulet" };
        for (var i = 0; i < 4; ++i)
        {
            // Four slot views 100 apart from x -150. Each slot's PlayerItemSlot is its loop index
            // cast to the enum, so the order of the name array decides which name pairs with which
            // enum value.
            var slot = Make.Sprite<PPSprite>(slots[i] + "Slot", heroPopup.transform, null, null, 100f * i - 150f).gameObject.AddComponent<HeroSlotView>();
            slot.slot = (PlayerItemSlot)i;
            slot.icon = slot.GetComponent<PPSprite>();
            slot.button = slot.gameObject.AddComponent<PPButtonBase>();
        }
        // Collected after the slots exist, so every slot sprite is under the popup's controller.
        heroPopup.opacityController.controllables = heroPopup.GetComponentsInChildren<PPSprite>();

        var levelUp = Popup<UI.LevelUpPopup>("levelUpPopup");
        levelUp.level = Make.Add<TextMesh>("newLevel", levelUp.transform, 0f, 100f);
        levelUp.leadership = Make.Add<TextMesh>("leadership", levelUp.transform, 0f, 50f);
        levelUp.rewardText = Make.Add<TextMesh>("rewardText", levelUp.transform);
        levelUp.button = Ok(levelUp);
        // Level-up reuses the skills prefab made above.
        levelUp.skillPopupPrototype = skills;

        var credits = Popup<Braveland.Book2.CreditsPopup>("creditsPopup");
        credits.okButton = Ok(credits);
        var qa = Make.Object("qa", credits.transform);
        for (var i = 0; i < 3; ++i)
        {
            Make.Text("qa" + i, qa.transform, "Tester " + (i + 1));
        }
        // The credits popup's tester container is a private field, written through Set.
        Set(credits, "_qaContainer", qa.transform);

        var tooltip = Make.Sprite<PPSprite>("skillTooltip", null, MapArt, "tultip_0").gameObject.AddComponent<UI.SkillTooltip>();
        tooltip.GetComponent<PPSprite>().offset = new Vector2(246f, 48f);
        // Content sits at (252, 28) and at z -0.5, half a unit nearer the camera, whose z is -100.
        var content = Make.Object("content", tooltip.transform, 252f, 28f, -0.5f).transform;
        tooltip.textMesh = Make.Text("tooltipText", content, "", 0f, -60f);
        tooltip.button = Make.Button<PPSpriteButton>("learnButton", tooltip.transform, 400f);
        Make.Fader(tooltip.button.gameObject, null, 1f);
        var layer = tooltip.gameObject.AddComponent<PPTech.TouchLayerArea>();
        // TouchArea is a Rect starting at (-4, -2), 500 wide and 100 high.
        layer.TouchArea = new Rect(-4f, -2f, 500f, 100f);
        // SkillTooltip's layer, content and text fields are private, so Set writes them by name.
        Set(tooltip, "layer", layer);
        Set(tooltip, "content", content);
        Set(tooltip, "titleText", Make.Text("title", content));
        Set(tooltip, "costText", Make.Text("cost", content, "", 200f));
        Set(tooltip, "messageText", Make.Text("skillMessage", content, "", 0f, -30f));

        // Prefabs and opens are paired by index: the first four buttons call OnOpenTap, and the
        // fifth, Tooltip, calls OnTooltipTap. The army prototype is already a prefab, so it is
        // reused here instead of being made one again.
        var prefabs = new Component[] { Make.Prefab(heroPopup), map.armyPopupPrototype, Make.Prefab(levelUp), Make.Prefab(credits), Make.Prefab(tooltip) };
        var opens = new[] { "Hero", "Army", "LevelUp", "Credits", "Tooltip" };
        for (var i = 0; i < 5; ++i)
        {
            Make.Button<PPButtonBase>("open" + opens[i], null, -350f, 250f - 30f * i, script.gameObject, i < 4 ? "OnOpenTap" : "OnTooltipTap").objectReference = prefabs[i];
        }
    }

    static void DebugPanel()
    {
        var panel = Make.Add<WorldMapDebugPanel>("debug", null, 400f, 300f);
        // Both parts are map faders under the panel; the panel starts at opacity 0, while the
        // button keeps its opacity as created.
        panel.debugButton = MapFader("debugButton", panel.transform);
        panel.debugPanel = MapFader("debugPanel", panel.transform);
        panel.debugPanel.opacity = 0f;
        panel.debugButtonText = Make.Text("debugText", panel.debugButton.transform, "Debug");
        panel.debugButton.controllables = new MonoBehaviour[] { panel.debugButtonText };
        Make.Button<PPButtonBase>("buttonDebug", panel.debugButton.transform, 0f, 0f, panel.gameObject, "OnButtonDebugTap");
        var names = new[] { "CloseDebug", "Save1", "Load1", "Save2", "Load2", "Save3", "Load3", "Reset", "Unlock", "Ghost", "NoChats", "Crash" };
        for (var i = 0; i < names.Length; ++i)
        {
            // Twelve panel buttons 30 apart going down, each calling OnButton<Name>Tap on the
            // panel, so buttonSave1 calls OnButtonSave1Tap.
            Make.Button<PPButtonBase>("button" + names[i], panel.debugPanel.transform, 0f, -30f * i, panel.gameObject, "OnButton" + names[i] + "Tap");
        }

        // The labels line up with their buttons: y -270 and -300 are -30 × 9 and -30 × 10, the
        // indexes of Ghost and NoChats in the names array.
        panel.ghostText = Make.Text("ghostText", panel.debugPanel.transform, "Ghost", 100f, -270f);
        panel.noChatsText = Make.Text("noChatsText", panel.debugPanel.transform, "No chats", 100f, -300f);
        panel.debugPanel.controllables = new MonoBehaviour[] { panel.ghostText, panel.noChatsText };
        panel.difficulties = new PPButtonBase[3];
        for (var i = 0; i < 3; ++i)
        {
            // The three difficulty buttons carry indexes 0 to 2 with labels Difficulty 1 to 3; no
            // target or message is set.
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

    // A popup root, hidden by its own opacity controller until it fades in.
    static T Popup<T>(string name) where T : Popup
    {
        var popup = Make.Add<T>(name);
        // The controller starts at opacity 0 with no controllables; callers fill controllables in
        // themselves where needed.
        popup.opacityController = Make.Fader(popup.gameObject, null, 0f);
        return popup;
    }

    static PPButtonBase Ok(Popup popup)
    {
        // Every OK button is a child named okButton at (0, -200) in its popup.
        return Make.Button<PPButtonBase>("okButton", popup.transform, 0f, -200f);
    }

    static PPButtonBase Tab(Popup popup, Popup opens)
    {
        var tab = Make.Button<PPButtonBase>("skillsButton", popup.transform, 100f, 200f);
        // The tab refers to the given popup's object through objectReference, as the open buttons
        // do.
        tab.objectReference = opens.gameObject;
        return tab;
    }

    // A serialized field that the scene file sets and the code keeps private.
    static void Set(Object target, string field, object value)
    {
        // Both Set overloads live in the same partial class; arguments that are Unity objects pick
        // this one as the more specific match.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

// The level's script: each event runs from the button named after it.
public class ExampleMapScript : WorldMapScript
{
    /// <summary>
    /// Join hands these out in turn; _joined counts taps, so the seventh tap starts again at Peon.
    /// </summary>
    static readonly string[] units = { "Peon", "ArcherVagabond", "Wulf", "Bandit", "Ghost", "Scout" };
    /// <summary>
    /// _node is the index of the node last walked to and starts at 0.
    /// </summary>
    int _joined, _node;
    UI.SkillTooltip _tooltip;

    void OnJoinTap()
    {
        // Each join brings 5 of the next unit, with Units join you as the message.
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

    void OnOpenTap(PPButtonBase button)
    {
        // Opens a copy of the prefab stored on the tapped button.
        Instantiate(button.ObjectReference);
    }

    // Shows the skill tooltip beside the button, or closes the one shown.
    void OnTooltipTap(PPButtonBase button)
    {
        // A tooltip that is still open is closed instead of opening a second one; Unity's bool
        // test on an object is also false once that object is destroyed.
        if (_tooltip)
        {
            _tooltip.Close();
            return;
        }
        _tooltip = (UI.SkillTooltip)Instantiate(button.ObjectReference);
        _tooltip.title = "Ice arrow";
        _tooltip.cost = 2;
        _tooltip.message = "Needs level 2";
        _tooltip.text = "Hits one enemy with ice, more with each point of wisdom";
        // The tooltip is shown at the button's world position.
        _tooltip.Show(button.transform.position);
    }

    void OnShakeTap()
    {
        map.view.Shake(20f, 20f);
    }

    IEnumerator Event(object wait)
    {
        // Waits on whatever the event call returned, then logs once that wait has finished.
        yield return wait;
        Debug.Log("event done");
    }

    // The hero walks to the next node, the camera easing after him.
    void OnWalkTap()
    {
        StartCoroutine(Walk());
    }

    IEnumerator Walk()
    {
        var hero = map.hero;
        // The index wraps past the last node: with four nodes, node3 is followed by node0, and the
        // first tap walks to node1.
        _node = (_node + 1) % map.nodesContainer.childCount;
        var next = map.nodesContainer.GetChild(_node).GetComponent<Node>();
        Vector2 from = hero.position, to = next.transform.position;
        hero.SetDirection(to - from);
        hero.SetWalking(1f);
        // The view's limit and target are set to the destination before the walk starts.
        map.view.SetLimit(to.x);
        map.view.MoveTo(to);
        // d is the distance walked so far, capped at length so the last step lands exactly on the
        // node. Each frame adds speed × deltaTime, so 300 × 1/30 adds 10 when a frame lasts 1/30
        // s. When from equals to, length is 0, the loop is skipped and no division by zero occurs.
        for (float d = 0f, length = (to - from).magnitude; d < length;)
        {
            yield return null;
            d = Mathf.Min(length, d + hero.speed * Time.deltaTime);
            hero.position = Vector2.Lerp(from, to, d / length);
        }
        // On arrival the hero is set on the new node, with its previous node passed as the second
        // argument, and is then made idle.
        hero.SetNode(next, hero.node, true);
        hero.SetIdle();
    }
}
