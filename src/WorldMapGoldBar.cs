/*
 * Shows the saved player's gold in a text mesh. It subscribes to GoldChanged from the first Start
 * on and unsubscribes while disabled. _attached keeps the handler from being added twice.
 */
using UnityEngine;

using Braveland.GameData;

public class WorldMapGoldBar : MonoBehaviour
{
	public TextMesh goldText;
	
	[System.NonSerialized]
	bool _attached;
	[System.NonSerialized]
	bool _started;
	
	/// <summary>
	/// Because of _started, OnEnable before the first Start adds nothing; Start subscribes on its
	/// own.
	/// </summary>
	void Start ()
	{
		if (_started)
			return;
		
		_started = true;
		
		Save.Current.Player.GoldChanged += HandleGoldChanged;
		_attached = true;
		
		HandleGoldChanged (null, null);
	}
	
	void OnEnable ()
	{
		if (_started && !_attached)
		{
			Save.Current.Player.GoldChanged += HandleGoldChanged;
			_attached = true;
		}
	}
	
	void OnDisable ()
	{
		if (_attached)
		{
			Save.Current.Player.GoldChanged -= HandleGoldChanged;
			_attached = false;
		}
	}
	
	void HandleGoldChanged (object sender, System.EventArgs e)
	{
		Player p = Save.Current.Player;

		goldText.text = p.Gold.ToString ();
	}
}
