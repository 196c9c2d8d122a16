// SKELETON: signatures only; the worldmap issue replaces this file with real classes in their own files.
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
