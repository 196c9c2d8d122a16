using UnityEngine;

namespace Braveland.CoreHacks
{
	public static class VectorExtensions
	{
		/// <summary>
		/// Returns the length; a zero vector gives a zero direction.
		/// </summary>
		public static float Normalize(this Vector2 v, out Vector2 normalized)
		{
			float length = v.magnitude;
			normalized = length > 0 ? v / length : Vector2.zero;
			return length;
		}
	}
}
