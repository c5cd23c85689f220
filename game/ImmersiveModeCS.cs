/*
 * Sets time back to normal speed when the object wakes. The immersive-mode methods do nothing.
 */
using UnityEngine;

public class ImmersiveModeCS : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
	{
		Time.timeScale = 1.0f;
	}

	static bool ImmersiveMode = false;

	public static void SetImmersiveModeOn ()
	{
	}

	public static void setImmersiveModeOnAfterPauseGame ()
	{
	}

}
