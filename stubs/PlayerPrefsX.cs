// Stand-in for the PlayerPrefsX helper: int arrays kept in PlayerPrefs as comma-separated strings.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetIntArray (string key, int[] values)
	{
		PlayerPrefs.SetString (key, string.Join (",", Array.ConvertAll (values, v => v.ToString ())));
	}

	public static int[] GetIntArray (string key)
	{
		string s = PlayerPrefs.HasKey (key) ? PlayerPrefs.GetString (key) : "";
		return s.Length == 0 ? new int[0] : Array.ConvertAll (s.Split (','), int.Parse);
	}
}
