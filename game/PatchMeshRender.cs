/*
 * Parks a disabled patch at a fixed distant position and, for the patch named Patch3 when enabled,
 * lays obstacles through its cave. A pool of 30 to 39 random obstacles is instantiated once, then
 * reused on every layout.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;
using System.Collections.Generic;

public class PatchMeshRender : MonoBehaviour
{
	public List<MeshRenderer> meshesList;
	private int poolIndex = 0;
	private int Frequency = 0;

	public List<Transform> 		caveTransformList;
	public List<GameObject> 	caveObstacles;
	public List<GameObject> 	GeneratedList = new List<GameObject> ();
	public GameObject 			CaveObstacleGroup;
	
	public GameObject cameraGameObject;
	private List<Vector3> postionListofObstacle = new List<Vector3>();

	void Awake ()
	{
	}

	public void DisableCurrentPatch (bool t)
	{
		if (t == true) {
			transform.position = new Vector3 (7000, -5000, 0);
		}
		//Set Obstacles
		if (gameObject.name == "Patch3" && t == false) {
			InitObstacleinCave ();
			GenerateObstacles (t);
		}
	}

	void GenerateObstacles (bool enable)
	{
		// Each layout restarts from the first pooled obstacle; ones beyond the last used index
		// keep their old positions.
		poolIndex = 0;
		foreach (Transform it in caveTransformList) {
			if (it.childCount < 1) {
				// Returning, not continuing, means a childless cave transform ends layout for all
				// later transforms too.
				return;
			}
			getPosition (it.GetChild (0).position, it.GetChild (it.childCount - 1).position);
		}

	}

	void getPosition (Vector3 s, Vector3 e)
	{
		// Slots run from s.x in 100-unit steps while below e.x, e.g. 0 to 350 gives slots at 0,
		// 100, 200 and 300.
		while (s.x < e.x) {
			// Values 0-2 place the next pooled obstacle and 3 leaves a gap. Value 1 mirrors it on X;
			// the others place it unmirrored.
			int flipcheck = Random.Range (0, 4); //enable to add a fliped obstacle.
			if (flipcheck < 3 && poolIndex < Frequency && poolIndex < GeneratedList.Count) {
				GameObject go = GeneratedList [poolIndex].gameObject;
				// Resets X scale to positive so a mirror from an earlier layout does not carry
				// over.
				go.transform.localScale = new Vector3 (Mathf.Abs (go.transform.localScale.x), go.transform.localScale.y, go.transform.localScale.z);
				if (flipcheck == 0) {
					go.transform.position = s;
				} else if (flipcheck == 1) {
					go.transform.position = new Vector3 (s.x, s.y, 10);
					go.transform.localScale = new Vector3 (go.transform.localScale.x * -1, go.transform.localScale.y, go.transform.localScale.z);
				} else if (flipcheck == 2) {
					go.transform.position = new Vector3 (s.x, s.y, -57);
				}
				go.transform.eulerAngles = new Vector3 (0, 90, 0);
				poolIndex++;

			}
			s += new Vector3 (100, 0, 0);
		}
	}

	void InitObstacleinCave ()
	{
		if (GeneratedList.Count > 0) {
			return;
		}
		// Random.Range(0, 100) % 10 yields 0 to 9, e.g. 57 gives 7 and a pool of 37.
		Frequency = 30 + Random.Range (0, 100) % 10;
		for (int i = 0; i < Frequency; i++) {
			GameObject go = Instantiate (caveObstacles [Random.Range (0, caveObstacles.Count)], new Vector3 (-1000, -1000, -1000), Quaternion.identity)as GameObject;
			go.transform.parent = CaveObstacleGroup.transform;
			GeneratedList.Add (go);
		}
	}
}
