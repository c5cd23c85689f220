/*
 * Lists the sounds for collecting currency or a power-up.
 */
using UnityEngine;

[System.Serializable]
public enum PowerupSounds{
	CurrencyCollection,
	PowerupCollection,
}
