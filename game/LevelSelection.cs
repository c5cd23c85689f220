/*
 * Each selectable object holds its level choice. All instances share a string-to-flag table.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelection : MonoBehaviour
{
	public	enum levelName
	{
		Cartoon_Track,
		Forest_Track,
		HighWay_Track,
	Main,
	Bonus}
	;
	public levelName	level;

	public	static Dictionary<string,bool> levelInfo_HashTable = new Dictionary<string, bool>();

	public levelName	levelSelected ()
	{
		return level;
	}

}
