/*
 * Serializable pairing of a node with a visual script.
 */
using UnityEngine;
using System;

[Serializable]
public struct ForkEventNode
{
	public Node node;
	public VisualScript visual;
}
