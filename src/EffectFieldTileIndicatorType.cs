/*
 * Kinds of indicator an effect can show on a field tile, with None for no indicator.
 */
using UnityEngine;

public enum EffectFieldTileIndicatorType
{
	None,
	Damage,
	Defense,
	Speed,
	Initiative
}
