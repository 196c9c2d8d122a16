/*
 * Shows the saved player's level and XP against the next level's threshold. A fill is cropped from
 * the right by the share of this level's XP still missing. It redraws on Start and on every
 * XPChanged while enabled.
 */
using System;
using UnityEngine;

using Braveland.GameData;

public class WorldMapXPBar : MonoBehaviour
{
	public TextMesh levelText;
	public TextMesh xpText;
	public PPCroppedSprite xpFill;

	void Start ()
	{
		HandleXPChanged (null, null);
	}

	void OnEnable ()
	{
		Save.Current.Player.XPChanged += HandleXPChanged;
	}

	void OnDisable ()
	{
		Save.Current.Player.XPChanged -= HandleXPChanged;
	}

	void HandleXPChanged (object sender, EventArgs e)
	{
		Player p = Save.Current.Player;

		levelText.text = p.Level.ToString ();

		xpText.text = p.XP.ToString () + '/' + p.LevelTable [p.Level].XP;

		int levelXP = p.LevelTable [p.Level].XP - p.LevelTable [p.Level - 1].XP;
		// Clamped to the range 0 to levelXP, so the crop stays within the sprite.
		int xp = Mathf.Max (0, Mathf.Min (levelXP, p.XP - p.LevelTable [p.Level - 1].XP));
		
		Rect r = xpFill.GetSpriteArea ();
		// Example: thresholds 100 and 250 with 175 XP give levelXP 150 and xp 75, so half the
		// sprite's width is cropped.
		xpFill.crop.right = Mathf.FloorToInt (r.width * (levelXP - xp) / levelXP);
		xpFill.UpdateCrop ();
	}
}
