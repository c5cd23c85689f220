using UnityEngine;
using System.Collections;

public class InitialLoading : MonoBehaviour
{
	public	GameObject LoadingObject;

	// Use this for initialization
	IEnumerator Start ()
	{
		// Each frame until the load finishes, the shader's "_Path" gets the load progress, from 0
		// to 1.
		AsyncOperation async = Application.LoadLevelAsync ("Main");
		while (!async.isDone) {
			LoadingObject.renderer.material.SetFloat ("_Path", async.progress);
			yield return null;
		}
	}
	// Update is called once per frame
	void Update ()
	{

	}


}
