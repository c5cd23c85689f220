/*
 * Shows the loading screen by moving it to y 0 with the bar's _Path reset to 0. Hides it by moving
 * it to y 250.
 */
using UnityEngine;

public class LoadingScreenManager : MonoBehaviour
{
	public Material loadingBarMaterial;

	public	void EnableScreen ()
	{
		loadingBarMaterial.SetFloat ("_Path", 0f);
		gameObject.transform.position = new Vector3 (transform.position.x, 0, transform.position.z);
	}

	public	void DisableScreen ()
	{
		gameObject.transform.position = new Vector3 (transform.position.x, 250f, transform.position.z);
	}
}
