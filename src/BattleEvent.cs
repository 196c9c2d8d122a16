using System.Collections;

using UnityEngine;
using LitJson;

/// <summary>
/// Map event that fights a battle of GetBattlePower() and takes the battle's result.
/// </summary>
public class BattleEvent : MonoBehaviour
{
	protected bool _promptIfDifficult = true;

	/// <summary>
	/// Null until a result comes.
	/// </summary>
	public bool? won { get; private set; }

	protected virtual float GetBattlePower()
	{
		return 0.0f;
	}

	public virtual IEnumerator ProcessNotification(JValue notification)
	{
		won = notification.Bool("win");
		return null;
	}
}
