//MissionTypes.cs
//All the missions that can be generated
using UnityEngine;

/// <summary>
/// Values are numbered in order; inserting one shifts every saved mission type.
/// </summary>
[System.Serializable]
public enum MissionTypes
{
	Score,
	Distance,
	Powerups,
	Jump,
	Duck,
	Currency,
	StartGame
}
