/*
 * Registers three item prefabs in Host.resources under their names, each with a slot, an icon from
 * the shared ItemIcons bundle and one attribute bonus. A second call returns early once Sword is
 * present.
 */
using Braveland.GameData;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The icon names passed to Item below are the three sprite names added to this bundle.
    /// </summary>
    public static readonly PPSpriteBundle ItemIcons = new PPSpriteBundle().Add("sword", 1, 1f, 48, 48).Add("ring", 1, 1f, 48, 48).Add("axe", 1, 1f, 48, 48);

    /// <summary>
    /// The item prefabs that Item.Find loads by name.
    /// </summary>
    public static void Items()
    {
        if (Host.resources.ContainsKey("Sword"))
        {
            return;
        }

        Item("Sword", PlayerItemSlot.Weapon, "sword", PlayerAttribute.Attack, 1);
        Item("WisdomRing", PlayerItemSlot.Ring, "ring", PlayerAttribute.Wisdom, 2);
        Item("Axe", PlayerItemSlot.Weapon, "axe", PlayerAttribute.Attack, 2);
    }

    static void Item(string name, PlayerItemSlot slot, string icon, PlayerAttribute attribute, int value)
    {
        var item = Make.Add<Item>(name);
        item.slot = slot;
        item.iconBundle = ItemIcons;
        item.iconSprite = icon;
        item.attributeBonuses = new[] { new ItemAttributeBonus { attribute = attribute, value = value } };
        Host.resources[name] = Make.Prefab(item).gameObject;
    }
}
