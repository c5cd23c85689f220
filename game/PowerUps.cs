//PowerUps.cs
//All the power-up types
using UnityEngine;

/// <summary>
/// Serialized fields hold the number, so reordering swaps assigned power-ups in scenes.
/// </summary>
[System.Serializable]
public enum PowerUps {
	Magnetism,
	Ghost,
	Currency,
}
