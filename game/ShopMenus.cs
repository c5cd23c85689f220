//ShopMenus.cs
//Things that can be shown in the shop menu
using UnityEngine;

/// <summary>
/// Serialized by number, so a new menu inserted earlier shifts later entries.
/// </summary>
[System.Serializable]
public enum ShopMenus{
	ShopHome,
	Costumes,
	Powerups,
	Utilities,
	IAPs,
}
