//PauseMenuEvents.cs
//All the events that can occur from the PauseMenu GUI
//
using UnityEngine;

/// <summary>
/// Unity saves these by number, so keep Resume first and append new events.
/// </summary>
[System.Serializable]
public enum PauseMenuEvents {
	Resume,//disable pause menu and resume the game
	MainMenu,//go to the main menu
}
