using UnityEngine;
using System;
using System.Collections;

using Braveland.GameData;

public class WorldMapDebugPanel : MonoBehaviour
{

	public PPTextMesh debugButtonText;
	public PPOpacityController debugButton;
	public PPOpacityController debugPanel;
	
	public PPButtonBase[] difficulties;
	public PPTextMesh ghostText;
	public PPTextMesh noChatsText;

	void Awake ()
	{
		#if UNITY_WEBPLAYER
		Destroy (gameObject);
		#endif
	}

	IEnumerator Start ()
	{
		foreach (PPButtonBase difficulty in difficulties)
			difficulty.Tap += OnDifficultyTap;

		while (true) {
			yield return null;

			if (Input.GetKeyDown (KeyCode.Alpha1)) {
				bool save = Input.GetKey (KeyCode.LeftControl) ||
				            Input.GetKey (KeyCode.RightControl) ||
				            Input.GetKey (KeyCode.LeftWindows) ||
				            Input.GetKey (KeyCode.RightWindows) ||
				            Input.GetKey (KeyCode.LeftAlt) ||
				            Input.GetKey (KeyCode.RightAlt);
				if (save)
					Save ("1");
				else
					Load ("1");
			} else if (Input.GetKeyDown (KeyCode.D)) {
				if (debugPanel.opacity == 0)
					OnButtonDebugTap ();
			} else if (Input.GetKeyDown (KeyCode.F6)) {
				Load ("1");
			} else if (Input.GetKeyDown (KeyCode.F7)) {
				Load ("2");
			} else if (Input.GetKeyDown (KeyCode.F8)) {
				Load ("3");
			}
		}
	}

	void Save (string prefix)
	{
		if (!string.IsNullOrEmpty (prefix))
			prefix = "-" + prefix;

		GlobalSingletonBehaviour<SaveManager>.current.Save (SaveManager.MakeSlotName (Braveland.GameData.Save.Current.DataId + prefix, 
			GlobalSingletonBehaviour<SaveManager>.current.currentSlot), Braveland.GameData.Save.Current.ToElementary ());
	}

	void Load (string prefix)
	{
		if (!string.IsNullOrEmpty (prefix))
			prefix = "-" + prefix;

		Braveland.GameData.Save.Current.FromElementary (GlobalSingletonBehaviour<SaveManager>.current.Load (SaveManager.MakeSlotName (Braveland.GameData.Save.Current.DataId + prefix,
			GlobalSingletonBehaviour<SaveManager>.current.currentSlot)));
		Loader.LoadLevel (Application.loadedLevelName);
	}

	void Reset ()
	{
		PlayerPrefs.DeleteKey ("SkipChats");
		Chat.skipChats = false;

		GlobalSingletonBehaviour<SaveManager>.current.Save (Braveland.GameData.Save.Current.DataId, null);
		Braveland.GameData.Save.Current.FromElementary (null);
		Braveland.GameData.Save.Current.Progress.InitializeDifficulty (1);
		Loader.LoadLevel (Application.loadedLevelName);
	}

	void OnButtonSave1Tap ()
	{
		Save ("1");
	}

	void OnButtonLoad1Tap ()
	{
		Load ("1");
	}

	void OnButtonSave2Tap ()
	{
		Save ("2");
	}

	void OnButtonLoad2Tap ()
	{
		Load ("2");
	}

	void OnButtonSave3Tap ()
	{
		Save ("3");
	}

	void OnButtonLoad3Tap ()
	{
		Load ("3");
	}

	void OnButtonResetTap ()
	{
		Reset ();
	}

	void OnButtonUnlockTap ()
	{
		WorldMap.current.UnlockMap ();
	}

	void OnButtonDebugTap ()
	{
		UpdateDifficulties ();
		UpdateGhost ();
		UpdateNoChats ();

		debugPanel.opacity = 1;
		debugButton.opacity = 0;
	}

	void OnButtonCloseDebugTap ()
	{
		debugButton.opacity = 1;
		debugPanel.opacity = 0;
	}

	void OnButtonGhostTap ()
	{
		Braveland.GameData.Save.Current.Player.GhostMode = !Braveland.GameData.Save.Current.Player.GhostMode;
		UpdateGhost ();
	}

	void OnButtonNoChatsTap ()
	{
		Chat.skipChats = !Chat.skipChats;
		if (Chat.skipChats)
			PlayerPrefs.SetInt ("SkipChats", 1);
		else
			PlayerPrefs.DeleteKey ("SkipChats");
		UpdateNoChats ();
	}

	void OnDifficultyTap (PPButtonBase button)
	{
		Debug.Log ("Set difficulty to " + (button.Index + 1));
		Braveland.GameData.Save.Current.Progress.difficulty = button.Index;
		Braveland.GameData.Save.Current.Store ();
		UpdateDifficulties ();
	}

	void OnButtonCrashTap ()
	{
		throw new Exception ("Crash");
	}

	void UpdateDifficulties ()
	{
		foreach (PPButtonBase button in difficulties)
		{
			button.GetComponentInChildren<TextMesh>().color = button.Index == Braveland.GameData.Save.Current.Progress.difficulty 
				? Color.yellow : Color.black;
		}
	}

	void UpdateGhost ()
	{
		ghostText.color = Braveland.GameData.Save.Current.Player.GhostMode ? Color.yellow : Color.black;
	}

	void UpdateNoChats ()
	{
		if (noChatsText)
			noChatsText.color = Chat.skipChats ? Color.yellow : Color.black;
	}

}
