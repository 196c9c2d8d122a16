using System.Collections;
using UnityEngine;

using Braveland.GameData;

/// <summary>
/// The map scene's hub: the references handed by WorldMapSceneBuilder, the hero's start and the
/// reward popups.
/// </summary>
public class WorldMap : MonoBehaviour
{

	public static WorldMap current { get; private set; }

	/// <summary>
	/// Off while a map loads, so its opacity controllers take their first values at once.
	/// </summary>
	public static bool animateOpacity;

	public WorldMapView view;
	public WorldMapHero hero;
	public BattleTutorialMessageArrow tutorialMessageArrowPrototype;
	public ArmyPopup armyPopupPrototype;
	public RewardPopup rewardPopupPrototype;

	public bool itemsTutorial;
	public WorldMapSceneBuilder builder;
	public Transform nodesContainer;

	WorldMapScript _script;

	public WorldMapScript script
	{
		get { return _script; }
		set {
			_script = value;
			_script.map = this;
		}
	}

	void Awake ()
	{
		current = this;
		animateOpacity = false;
		itemsTutorial = !Save.Current.Progress.completedTutorials.Contains (Braveland.Book2.UI.HeroPopup.TutorialId);
	}

	void Start ()
	{
		view.Start ();

		// The hero starts on the first node.
		Node node = nodesContainer.GetComponentInChildren<Node> ();
		hero.SetNode (node, null, true);
		hero.position = node.transform.position;
		hero.SetIdle ();
		view.Focus (hero.position);

		animateOpacity = true;
	}

	/// <summary>
	/// Lets the camera reach the furthest node.
	/// </summary>
	public void UnlockMap ()
	{
		float maxX = 0;
		foreach (Node node in nodesContainer.GetComponentsInChildren<Node> ())
			maxX = Mathf.Max (maxX, node.transform.position.x - view.transform.position.x);
		view.SetLimit (maxX);
	}

	public YieldInstruction ShowCreatureReward (string text, CreatureMetadata creature, int count)
	{
		return ShowReward (text, creature.className + " x" + count, null, null);
	}

	public YieldInstruction ShowSpellReward (string text, Spell spell)
	{
		return ShowReward (text, spell.className, null, null);
	}

	public YieldInstruction ShowItemReward (string text, Item item, PPSpriteBundle iconBundle, string iconSprite)
	{
		return ShowReward (text, item.name, iconBundle, iconSprite);
	}

	/// <summary>
	/// Yielding the result waits until the popup is closed.
	/// </summary>
	YieldInstruction ShowReward (string text, string reward, PPSpriteBundle iconBundle, string iconSprite)
	{
		RewardPopup popup = Instantiate (rewardPopupPrototype, new Vector3 (0, 0, 10), Quaternion.identity) as RewardPopup;
		popup.message.text = text;
		popup.reward.text = reward;
		popup.icon.bundle = iconBundle;
		popup.icon.Play (iconSprite);
		popup.gameObject.SetActive (true);
		return StartCoroutine (WaitForClose (popup));
	}

	IEnumerator WaitForClose (Popup popup)
	{
		while (popup)
			yield return null;
	}

}
