/*
 * Drives the world map scene through scripted taps and frame counts and checks its popups, the
 * items and level-up flows, the skill tooltip, the credits and the localization tables. Each test
 * loads the scene fresh, then alternates Play or Frames with assertions, so the frame counts
 * between steps are part of what is tested. Count, Saved and Opacity read three kinds of shared
 * state: the live scene object list, the save file written to the test data folder, and a text
 * mesh's effective opacity.
 */
using System.IO;
using System.Linq;
using Braveland.GameData;
using UnityEngine;
using Xunit;

public class PopupTests : SceneTest
{
    /// <summary>
    /// Counts every live scene object with that name, so 0 proves a popup was destroyed and 1
    /// proves a repeated tap did not open a duplicate.
    /// </summary>
    static int Count(string name) => Host.sceneObjects.Count(o => o.name == name);

    /// <summary>
    /// Reads the save file from disk rather than the in-memory save, so assertions on it prove the
    /// change was written out.
    /// </summary>
    static string Saved => File.ReadAllText(Path.Combine(Host.dataPath, "book2.json"));

    static float Opacity(string name) => Find<PPTextMesh>(name).effectiveOpacity;

    [Fact]
    public void PopupFadesInOpensThenClosesFadesOutAndIsDestroyed()
    {
        Load("worldmap");
        // Three frames into the fade the popup is not yet visible and only partly opaque; six more
        // frames finish it, so opening takes more than 3 and at most 9 frames.
        Play("frames 1", "tap openCredits", "frames 3");
        var popup = Find<Popup>("creditsPopup(Clone)");
        Assert.False(popup.isVisible);
        Assert.InRange(popup.opacityController.opacity, 0.2f, 0.8f);
        Play("frames 6");
        Assert.True(popup.isVisible);
        Assert.Equal(1f, popup.opacityController.opacity);
        // Closing mirrors opening: invisible and half faded after 3 frames.
        Play("tap okButton", "frames 3");
        Assert.False(popup.isVisible);
        Assert.InRange(popup.opacityController.opacity, 0.2f, 0.8f);
        Frames(6);
        // A destroyed UnityEngine.Object converts to false, so this checks the popup is gone
        // within 6 more frames.
        Assert.False(popup);
    }

    [Theory]
    [InlineData("openArmy", "armyPopup(Clone)")]
    [InlineData("openHero", "heroPopup(Clone)")]
    public void SkillsTabOpensItsPopupOnceAndClosesWhenThatOneShows(string open, string popup)
    {
        Load("worldmap");
        // The second skillsButton tap lands while the first switch is under way and must not open
        // a second skills popup; 7 frames later the old popup still exists as it fades out.
        Play("frames 1", "tap " + open, "frames 10", "tap skillsButton", "tap skillsButton", "frames 7");
        Assert.Equal(1, Count(popup));
        Frames(12);
        // After 12 more frames the old popup is destroyed and the single skills popup is shown.
        Assert.Equal(0, Count(popup));
        Assert.Equal(1, Count("skillsPopup(Clone)"));
        Assert.True(Find<Popup>("skillsPopup(Clone)").isVisible);
    }

    [Fact]
    public void HeroWithoutNewItemsEndsTheTutorialAndItsSlotOpensItemsToPutOnAndArmyOpensTheArmy()
    {
        Load("worldmap");
        // The sword is added without IsNew, so opening the hero has no new item to point at and
        // the items tutorial ends at once.
        Save.Current.Player.Items.Add(new PlayerItem { Item = Item.Find("Sword") });
        Save.Current.Player.AddCreatures(CreatureMetadata.Find("Peon"), 5);
        // Tapping ringSlot right after weaponSlot opens nothing more: one items popup, for the
        // weapon slot.
        Play("frames 1", "tap openHero", "frames 10", "tap weaponSlot", "tap ringSlot", "frames 10");
        Assert.False(WorldMap.current.itemsTutorial);
        Assert.Contains("items", Save.Current.Progress.completedTutorials);
        Assert.Equal(1, Count("itemsPopup(Clone)"));
        Assert.Equal(PlayerItemSlot.Weapon, Find<HeroItemsPopup>("itemsPopup(Clone)").slot);

        Play("tap Sword", "tap okButton", "frames 1");
        Assert.Same(Item.Find("Sword"), Save.Current.Player.GetEquippedItem(PlayerItemSlot.Weapon));
        // The item is equipped as soon as okButton is handled, but the slot icon stays empty and
        // shows the sword only 9 frames later.
        Assert.Equal("", Find<PPSprite>("weaponSlot").currentSprite);
        Play("frames 9");
        Assert.Equal("sword", Find<PPSprite>("weaponSlot").currentSprite);
        Play("tap okButton", "frames 10");
        Assert.Equal(0, Count("heroPopup(Clone)"));

        // armyButton replaces the hero popup with the army popup, which lists the 5 Peons added
        // above.
        Play("tap openHero", "frames 10", "tap armyButton", "frames 20");
        Assert.Equal(0, Count("heroPopup(Clone)"));
        Assert.Equal("Peon 5", Find<TextMesh>("armySlot0").text);
        Play("tap okButton", "frames 10");
        Assert.Equal(0, Count("armyPopup(Clone)"));
    }

    [Fact]
    public void ItemsTutorialPointsAtTheSlotThenAtTheNewItemNotWornAndIsSaved()
    {
        Load("worldmap");
        var player = Save.Current.Player;
        // Both items are new and the Sword is worn, so the tutorial points first at the weapon
        // slot and then at the Axe, the new item not worn.
        player.Items.Add(new PlayerItem { Item = Item.Find("Sword"), IsNew = true });
        player.Items.Add(new PlayerItem { Item = Item.Find("Axe"), IsNew = true });
        player.EquipItem(Item.Find("Sword"));
        // okButton and ringSlot are tapped while the tutorial runs; neither may close the hero
        // popup or open an items popup, as the counts below check.
        Play("frames 1", "tap openHero", "frames 11", "tap okButton", "tap ringSlot");
        Assert.Equal("You have a new item. Tap its slot", Find<PPTextMesh>("tutorialMessage").text);
        Assert.Equal(new Vector3(-150f, 0f, -5f), Find("tutorialArrow(Clone)").transform.position);
        Assert.Equal(0, Count("itemsPopup(Clone)"));
        Assert.Equal(1, Count("heroPopup(Clone)"));

        // Tapping the worn Sword changes nothing, and the arrow moves on to the items list.
        Play("tap weaponSlot", "frames 12", "tap Sword");
        Assert.Equal("Tap the new item to put it on", Find<PPTextMesh>("tutorialMessage").text);
        Assert.Equal(new Vector3(-100f, 40f, -11f), Find("tutorialArrow(Clone)").transform.position);
        Assert.Same(Item.Find("Sword"), player.GetEquippedItem(PlayerItemSlot.Weapon));
        // Equipping the Axe ends the tutorial: the arrow goes, the flag clears and the completed
        // tutorial reaches the save file.
        Play("tap Axe", "frames 1");
        Assert.Same(Item.Find("Axe"), player.GetEquippedItem(PlayerItemSlot.Weapon));
        Assert.Equal(0, Count("tutorialArrow(Clone)"));
        Assert.False(WorldMap.current.itemsTutorial);
        Assert.Contains("items", Saved);
    }

    [Theory]
    [InlineData(300, 1)]
    [InlineData(1200, 0)]
    public void LevelUpShowsAppliesAndStoresThenOpensTheSkillsOnlyWhenNoneIsPending(int xp, int skills)
    {
        Load("worldmap");
        // Both XP values give level 2 with 3 skill points, saved before any tap; with 1200 XP the
        // skills popup stays shut, the case the test name ties to a pending level-up.
        Save.Current.Player.XP = xp;
        Play("frames 1", "tap openLevelUp", "frames 10");
        Assert.Equal("2", Find<TextMesh>("newLevel").text);
        Assert.Equal("Leadership +20", Find<TextMesh>("leadership").text);
        Assert.Equal("You have 3 new skill\npoints to spend", Find<TextMesh>("rewardText").text);
        Assert.Equal(2, Save.Current.Player.Level);
        Assert.Contains("\"skillPoints\":3", Saved);
        // Two okButton taps and 20 frames are needed before the level-up popup is gone.
        Play("tap okButton", "tap okButton", "frames 20");
        Assert.Equal(0, Count("levelUpPopup(Clone)"));
        Assert.Equal(skills, Count("skillsPopup(Clone)"));
    }

    [Theory]
    [InlineData(-300f, -200f, 246f, 48f, -4f, -2f, true)]
    [InlineData(300f, -200f, -246f, 48f, -496f, -2f, false)]
    [InlineData(-300f, 200f, 246f, -48f, -4f, -98f, false)]
    [InlineData(300f, 200f, -246f, -48f, -496f, -98f, false)]
    public void SkillTooltipFillsItsTextsAndOpensTowardTheCentre(float x, float y, float offsetX, float offsetY, float areaX, float areaY, bool tap)
    {
        Load("worldmap");
        // The tooltip is cloned from the object the openTooltip button references, filled in, and
        // shown at the given point without any tap.
        var tooltip = (Braveland.Book2.UI.SkillTooltip)Object.Instantiate(Find<PPButtonBase>("openTooltip").ObjectReference);
        tooltip.title = "Ice arrow";
        tooltip.cost = 2;
        tooltip.text = "Hits one enemy with ice, more with each point of wisdom";
        tooltip.button.Tap = tap ? b => { } : null;
        // The point's quadrant picks the side: negative x opens right with offset 246, positive x
        // left with -246; negative y opens up with 48, positive y down with -48 and the tultip_1
        // sprite. The touch area shifts by twice the offset, so -4 + 2 × -246 = -496 and -2 + 2 ×
        // -48 = -98.
        tooltip.Show(new Vector3(x, y, 0f));
        // The long description is wrapped onto two lines.
        Assert.Equal("Hits one enemy with ice, more\nwith each point of wisdom", tooltip.textMesh.text);
        Assert.Equal("Ice arrow", Find<PPTextMesh>("title").text);
        Assert.Equal("2", Find<PPTextMesh>("cost").text);
        Assert.Equal("", Find<PPTextMesh>("skillMessage").text);
        // The button is shown at full opacity only when it has a Tap handler, and Close clears
        // that handler.
        Assert.Equal(tap ? 1f : 0f, tooltip.button.OpacityController.opacity);
        Assert.Equal(y > 0 ? "tultip_1" : null, tooltip.GetComponent<PPSprite>().currentSprite);
        Assert.Equal(new Vector2(offsetX, offsetY), tooltip.GetComponent<PPSprite>().offset);
        Assert.Equal(new Vector3(offsetX > 0 ? 252f : -252f, offsetY > 0 ? 28f : -28f, -0.5f), Find("content").transform.localPosition);
        var area = tooltip.GetComponent<PPTech.TouchLayerArea>().TouchArea;
        Assert.Equal(new Vector2(areaX, areaY), new Vector2(area.x, area.y));
        tooltip.Close();
        Assert.Null(tooltip.button.Tap);
    }

    [Fact]
    public void CreditsCrossFadeTheQANamesOneAtATime()
    {
        Load("worldmap");
        // 95 frames after the tap the first QA name is fully shown and the others are hidden.
        Play("frames 1", "tap openCredits", "frames 95");
        Assert.Equal(new[] { 1f, 0f, 0f }, new[] { Opacity("qa0"), Opacity("qa1"), Opacity("qa2") });
        Frames(10);
        Assert.InRange(Opacity("qa0"), 0.1f, 0.9f);
        // During the cross-fade the two opacities add up to 1, within 3 decimal places.
        Assert.Equal(1f, Opacity("qa0") + Opacity("qa1"), 3);
        Frames(10);
        Assert.Equal(new[] { 0f, 1f, 0f }, new[] { Opacity("qa0"), Opacity("qa1"), Opacity("qa2") });
        // The next cross-fade completes within 110 more frames, leaving only qa2.
        Frames(110);
        Assert.Equal(new[] { 0f, 0f, 1f }, new[] { Opacity("qa0"), Opacity("qa1"), Opacity("qa2") });
    }

    [Theory]
    [InlineData(SystemLanguage.English, "Wisdom", "You have 4 new skill points to spend")]
    [InlineData(SystemLanguage.Russian, "Мудрость", "Вы получили новые очки навыков: 4")]
    public void LocalizationGivesTheCurrentLocalesMessages(SystemLanguage locale, string title, string message)
    {
        // The locale is a static setting shared by all tests, so the finally block puts English
        // back even when an assertion fails.
        Localization.currentLocale = locale;
        try
        {
            // Attributes[3] is the wisdom attribute; the format fills in the count, and an unknown
            // key comes back unchanged.
            Assert.Equal(title, Tables.Attributes[3].GetLocalizedTitle());
            Assert.Equal(message, Localization.GetMessageFormat("LevelUp.NewSkillPoints", 4));
            Assert.Equal("No.Such.Key", Localization.GetMessage("No.Such.Key"));
        }
        finally
        {
            Localization.currentLocale = SystemLanguage.English;
        }
    }
}
