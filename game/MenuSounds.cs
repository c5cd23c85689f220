//MenuSounds.cs
//Sounds that can be played from the menus
//
using UnityEngine;

/// <summary>
/// Unity stores enum fields by number, so append new sounds at the end.
/// </summary>
[System.Serializable]
public enum MenuSounds{
	ButtonTap
}
