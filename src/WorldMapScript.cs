/*
 * Reward helpers for world map scripts. Each one adds a creature, spell or item to the saved
 * player and returns what shows the reward, so a caller can yield on it.
 */
using UnityEngine;
using System.Collections;

using Braveland.GameData;

public class WorldMapScript : MonoBehaviour 
{

	public PPSpriteBundle attributeRewardsBundle;

	public WorldMap map { get; set; }

	#region Common Actions

	protected object JoinCommon (string unit, int num, string text)
	{
		CreatureMetadata creature = CreatureMetadata.Find (unit);

		// The save is stored whether or not the creatures were added.
		bool added = Save.Current.Player.AddCreatures (creature, num);
		Save.Current.Store ();
		// When the creatures could not be added, the reward is shown first and then the army popup
		// opens.
		if (!added) {
			return StartCoroutine (RewardAndOpenArmy (text, creature, num));
		}

		return map.ShowCreatureReward (text, creature, num);
	}
	
	protected IEnumerator RewardAndOpenArmy (string text, CreatureMetadata c, int num)
	{
		yield return map.ShowCreatureReward (text, c, num);
		
		ArmyPopup popup = Instantiate (map.armyPopupPrototype, new Vector3 (0, 0, 20), Quaternion.identity) as ArmyPopup;
		popup.gameObject.SetActive (true);
	}

	protected YieldInstruction AddSpell (string spell, string text)
	{
		Spell s = Spell.Find (spell);
		
		// A spell that is not found, or that the player cannot take, logs a warning and returns
		// null; no reward is shown.
		if (!s || !Save.Current.Player.AddSpell (s)) {
			Debug.LogWarning("Unable to add spell " + s);
			return null;
		}

		return map.ShowSpellReward (text, s);
	}

	protected YieldInstruction AddItem (string itemName, string text)
	{
		Item item = Item.Find (itemName);
		
		// The item is flagged as new, and NotifyHero is set alongside it.
		Save.Current.Player.Items.Add (new PlayerItem () { Item = item, IsNew = true });
		Save.Current.Player.NotifyHero = true;
		
		return map.ShowItemReward (text, item, item.iconBundle, item.iconSprite);
	}
	#endregion

}
