// Builds the "Loading" scene: the boot loader and its bar.
using UnityEngine;

static class LoadingScene
{
	public static void Build ()
	{
		GameObject go = Kit.Obj ("Loading");
		GameObject bar = Kit.Obj ("Bar", go);
		bar.AddComponent<MeshRenderer> ().material = Kit.Mat ("Custom/LoadingBar");
		go.AddComponent<InitialLoading> ().LoadingObject = bar;
	}
}
