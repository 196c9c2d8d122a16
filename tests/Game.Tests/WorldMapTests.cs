/*
 * Checks the world map scene: how its builder wires the map, how the view scrolls, eases, clamps
 * and shakes, the hero and bars, the opacity fades, the rare idle animation, the reward events and
 * the debug panel. Camera, View and Reward look up scene objects by name on each use, so they
 * follow a reload. Output runs script lines with the console redirected to a string, so that tests
 * can check what the game logged.
 */
using System;
using System.IO;
using Braveland.GameData;
using UnityEngine;
using Xunit;

public class WorldMapTests : SceneTest
{
    static Vector3 Camera => Find("camera").transform.position;

    static WorldMapView View => Find<WorldMapView>("view");

    static PPTextMesh Reward => Find<PPTextMesh>("reward");

    static string Output(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        Play(lines);
        // The previous writer is put back after the lines run, so later output goes to it again.
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void BuilderHandsTheSceneToTheMapBeforeAnyStart()
    {
        Load("worldmap");
        // Right after Load, before any frame, the map must already be current and wired to the
        // builder, the nodes container and the script.
        var map = Find<WorldMap>("map");
        Assert.Same(map, WorldMap.current);
        Assert.Same(Find<WorldMapSceneBuilder>("builder"), map.builder);
        Assert.Same(Find("nodes").transform, map.nodesContainer);
        Assert.Same(map, Find<ExampleMapScript>("script").map);
    }

    [Fact]
    public void DragMovesTheViewUnderTheFingerAndTakesTheTouchPast32Pixels()
    {
        Load("worldmap");
        // The camera rests at (512, -700) and moves against the finger: y going from 300 to 320
        // takes it to -720, and 20 pixels is under the 32 pixel threshold, so the touch is not yet
        // exclusive.
        Play("frames 1", "touch 500 300", "move 500 320");
        var touches = PPTech.PPTouchManager.current.groundLayer.Touches;
        Assert.Equal(-720f, Camera.y);
        Assert.DoesNotContain(touches, t => t.IsExclusive);
        // The finger is now 100 left and 60 up from the touch, about 117 pixels away, so the
        // camera lands at (612, -760) and the touch becomes exclusive.
        Play("move 400 360");
        Assert.Equal(new Vector3(612f, -760f, -100f), Camera);
        Assert.Contains(touches, t => t.IsExclusive);
    }

    [Fact]
    public void MoveToEasesInAndOut()
    {
        Load("worldmap");
        Frames(1);
        // The move over 300 units eases: after 19 frames at most 20 are covered, after 38 about
        // half, and after 78 all but 5.
        View.MoveTo(new Vector2(512f, -1000f));
        Frames(19);
        Assert.InRange(Camera.y, -720f, -700f);
        Frames(19);
        Assert.InRange(Camera.y, -855f, -845f);
        Frames(40);
        Assert.InRange(Camera.y, -1000f, -995f);
    }

    [Theory]
    [InlineData(10f, 400f, 512f, -700f)]
    [InlineData(1020f, 400f, 612f, -700f)]
    [InlineData(500f, 760f, 512f, -600f)]
    [InlineData(500f, 10f, 512f, -800f)]
    [InlineData(500f, 400f, 512f, -700f)]
    public void HoverNearAnEdgeScrollsThatWay(float x, float y, float cameraX, float cameraY)
    {
        Load("worldmap");
        // A pointer near an edge scrolls 100 units in 9 frames toward it: right to 612, up to
        // -600, down to -800; at the left edge x stays at the map's limit of 512, and the centre
        // leaves the view still.
        Play("frames 1", "hover " + x + " " + y, "frames 9");
        Assert.Equal(new Vector3(cameraX, cameraY, -100f), Camera);
    }

    [Fact]
    public void TheViewStaysWithinTheMapFocusJumpsAndSetLimitOnlyWidens()
    {
        Load("worldmap");
        // Scrolling into opposite corners for 200 frames each finds the limits: x from 512 to 688,
        // y from -1152 to -384.
        Play("frames 1", "hover 1020 10", "frames 200");
        Assert.Equal(new Vector3(688f, -1152f, -100f), Camera);
        Play("hover 10 760", "frames 200");
        Assert.Equal(new Vector3(512f, -384f, -100f), Camera);
        // SetLimit(100) after SetLimit(1500) does not narrow the limit, and Focus clamps at once:
        // 688 + 1500 = 2188.
        View.SetLimit(1500f);
        View.SetLimit(100f);
        View.Focus(new Vector2(3000f, -500f));
        Assert.Equal(new Vector3(2188f, -500f, -100f), Camera);
    }

    [Fact]
    public void ShakeSwingsAroundTheRestPositionWhichShiftsMove()
    {
        Load("worldmap");
        Frames(1);
        View.Focus(new Vector2(600f, -700f));
        // While shaking, hover scrolling still moves the rest position down 100 to -800 and the
        // shake shows only in x; StopShake snaps to the rest position, and a shake left to run
        // also settles there within 70 frames.
        View.Shake(20f, 10f);
        Play("hover 500 10", "frames 9", "hover 500 400");
        Assert.Equal(-800f, Camera.y);
        Assert.NotEqual(600f, Camera.x);
        View.StopShake();
        Assert.Equal(new Vector3(600f, -800f, -100f), Camera);
        View.Shake(20f, 10f);
        Frames(70);
        Assert.Equal(new Vector3(600f, -800f, -100f), Camera);
    }

    [Theory]
    [InlineData(420f, 384f)]
    [InlineData(300f, 300f)]
    public void CameraConfigurationCapsTheSizeAtTheConfiguredOne(float size, float result)
    {
        // The configured size is a cap: 420 is cut to 384 after a frame and 300 is left alone.
        Load("worldmap");
        var camera = Find<Camera>("camera");
        camera.orthographicSize = size;
        Frames(1);
        Assert.Equal(result, camera.orthographicSize);
    }

    [Fact]
    public void HeroTakesZFromYMarksItsNodeFacesAndAnimates()
    {
        Load("worldmap");
        Frames(1);
        var hero = Find<WorldMapHero>("hero");
        var sprite = hero.GetComponent<PPSprite>();
        Node node0 = Find<Node>("node0"), node1 = Find<Node>("node1");
        Assert.True(node0.hasHero);
        // At y -768 the hero's z is 45; moving to node1 takes the hero mark from node0, and facing
        // left flips the sprite's x scale.
        hero.position = new Vector2(900f, -768f);
        hero.SetNode(node1, null, true);
        hero.SetDirection(new Vector2(-1f, 0f));
        hero.SetWalking(2f);
        Assert.Equal(45f, hero.transform.position.z);
        Assert.Equal((false, true), (node0.hasHero, node1.hasHero));
        Assert.Equal(-1f, sprite.scale.x);
        Assert.Equal("walk", sprite.currentSprite);
        hero.SetIdle();
        Assert.Equal("idle", sprite.currentSprite);
    }

    [Fact]
    public void BarsShowAndFollowGoldAndXP()
    {
        Load("worldmap");
        Frames(1);
        var fill = Find<PPCroppedSprite>("xpFill");
        // The fill crops off the XP still missing in a 200 XP level: 200 at 0 XP, 100 at 100, 50
        // at 150, updating as soon as XP is set, without a frame.
        Assert.Equal(200, fill.crop.right);
        Save.Current.Player.Gold = 250;
        Save.Current.Player.XP = 100;
        Assert.Equal(100, fill.crop.right);
        Save.Current.Player.XP = 150;
        Assert.Equal("250", Find<TextMesh>("goldBar").text);
        Assert.Equal("150/200", Find<TextMesh>("xpText").text);
        Assert.Equal(50, fill.crop.right);
    }

    [Theory]
    [InlineData(true, 0.5f)]
    [InlineData(false, 1f)]
    public void OpacityControllerFadesOnlyWhileTheMapAnimates(bool animate, float halfway)
    {
        Load("worldmap");
        Frames(1);
        // With animation on, half the fade is done after 15 frames; with it off the opacity is at
        // its target at once. Both reach 1 by 35 frames.
        WorldMap.animateOpacity = animate;
        var panel = Find<WorldMapOpacityController>("debugPanel");
        panel.opacity = 1f;
        Frames(15);
        Assert.Equal(halfway, panel.effectiveOpacity, 1);
        Frames(20);
        Assert.Equal(1f, panel.effectiveOpacity);
    }

    [Fact]
    public void RareAnimationPlaysAfterTheBuildersWaitAndNotWhileHidden()
    {
        Load("worldmap");
        var wolf = Find<PPSprite>("wolf");
        // The tree's rare animation is disabled; the wolf's plays between 60 and 121 frames after
        // load, lasts at most 15, and does not play again while its units layer is hidden without
        // animating opacity.
        Assert.False(Find<WorldMapUnitRare>("tree").enabled);
        var frames = 0;
        for (; wolf.currentSprite != "idle_rare"; ++frames)
        {
            Frames(1);
        }
        Assert.InRange(frames, 60, 121);
        Frames(15);
        Assert.Equal("idle", wolf.currentSprite);
        WorldMap.animateOpacity = false;
        Find<WorldMapOpacityController>("units").opacity = 0f;
        Frames(150);
        Assert.Equal("idle", wolf.currentSprite);
    }

    [Fact]
    public void JoinStoresAndShowsTheRewardThenTheArmyPopupWhenTheArmyIsFull()
    {
        Load("worldmap");
        // The first join stores 5 Peons in the save file and shows them as the reward; confirming
        // logs the event as done and opens no army popup.
        Play("frames 1", "tap join", "frames 10");
        Assert.Equal(5, Save.Current.Player.GetEquippedArmy(0).Count);
        Assert.Contains("Peon", File.ReadAllText(Path.Combine(Host.dataPath, "book2.json")));
        Assert.Equal("Peon x5", Reward.text);
        Assert.Contains("event done", Output("tap okButton", "frames 10"));
        Assert.Null(Find("armyPopup(Clone)"));

        // After four more creature kinds join, the next reward shows first, and the army popup
        // opens only once it is confirmed.
        foreach (var unit in new[] { "Wulf", "Bandit", "Ghost", "Scout" })
        {
            Save.Current.Player.AddCreatures(CreatureMetadata.Find(unit), 1);
        }
        Play("tap join", "frames 10");
        Assert.Equal("ArcherVagabond x5", Reward.text);
        Assert.Null(Find("armyPopup(Clone)"));
        Play("tap okButton", "frames 10");
        Assert.NotNull(Find("armyPopup(Clone)"));
    }

    [Fact]
    public void SpellIsLearnedOnceAndItemsAreAddedAsNew()
    {
        Load("worldmap");
        Play("frames 1", "tap spell", "frames 10");
        Assert.Equal("Wizard.IceArrow", Reward.text);
        Play("tap okButton", "frames 10");
        // Taking the same spell again only logs a warning and finishes the event without a reward
        // popup.
        var log = Output("tap spell", "frames 1");
        Assert.Contains("Warning: Unable to add spell", log);
        Assert.Contains("event done", log);
        Assert.Null(Find("rewardPopup(Clone)"));

        // The item is stored as new and sets NotifyHero, and the reward popup shows its icon.
        Play("tap item", "frames 10");
        Assert.Equal("Sword", Save.Current.Player.Items[0].Item.name);
        Assert.True(Save.Current.Player.Items[0].IsNew);
        Assert.True(Save.Current.Player.NotifyHero);
        Assert.Equal("sword", Find<PPSprite>("icon").currentSprite);
    }

    [Theory]
    [InlineData("key LeftControl Alpha1", "key Alpha1")]
    [InlineData("key RightAlt Alpha1", "key F6")]
    [InlineData("tap buttonSave2", "tap buttonLoad2")]
    [InlineData("tap buttonSave3", "key F8")]
    public void DebugPanelSavesAndLoadsSlotsThenReloadsTheLevel(string save, string load)
    {
        // Each row pairs a save with a load by key or button; gold saved at 40 and then set to 70
        // must read 40 after loading, and a new map object proves the level reloaded.
        Load("worldmap");
        Play("frames 2");
        Save.Current.Player.Gold = 40;
        Play(save);
        Save.Current.Player.Gold = 70;
        var map = WorldMap.current;
        Play(load);
        Assert.Equal(40, Save.Current.Player.Gold);
        Assert.NotSame(map, WorldMap.current);
    }

    [Fact]
    public void DebugPanelOpensAndTogglesItsSettings()
    {
        Load("worldmap");
        // Key D shows the debug panel and hides its button.
        Play("frames 2", "key D");
        Assert.Equal(1f, Find<WorldMapOpacityController>("debugPanel").opacity);
        Assert.Equal(0f, Find<WorldMapOpacityController>("debugButton").opacity);

        // Each tapped button turns its setting on and colours it yellow; after unlock Focus
        // reaches x 2488, far past the 688 edge.
        Play("tap buttonGhost", "tap buttonNoChats", "tap difficulty2", "tap buttonUnlock");
        Assert.True(Save.Current.Player.GhostMode);
        Assert.Equal(Color.yellow, Find<PPTextMesh>("ghostText").color);
        Assert.Equal(1, PlayerPrefs.GetInt("SkipChats"));
        Assert.Equal(2, Save.Current.Progress.difficulty);
        Assert.Equal(Color.yellow, Find<TextMesh>("difficulty2").color);
        View.Focus(new Vector2(3000f, -384f));
        Assert.Equal(2488f, Camera.x);

        // The crash button throws and the exception is written to the console; the second NoChats
        // tap and Reset leave skipping off, delete the stored key and set difficulty back to 1.
        Assert.Contains("Exception: Crash", Output("tap buttonCrash"));
        Play("tap buttonNoChats", "tap buttonReset");
        Assert.False(Chat.skipChats);
        Assert.False(PlayerPrefs.HasKey("SkipChats"));
        Assert.Equal(1, Save.Current.Progress.difficulty);
    }
}
