/*
 * Drives a swipe hint and can scatter obstacles. InitObstacle must run first: it shows the hint
 * fully transparent and records its start position. DirectionOfGesture returns the hint to that
 * position, makes it opaque, slides it in the given direction and fades it out. With level 2
 * enabled, InitObstacle also places one random obstacle at each child of transformList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GestureTutorialManager : MonoBehaviour
{
	public enum Direction
	{
		up,
		down,
		right,
		left
	}
	private Vector3 startPos;
	public GameObject GestureGameObject;
	public Transform transformList;
	public List<GameObject> obstacleList;
	
	/// <summary>
	/// All are check boolean values for level 2 
	/// </summary>
	public void InitObstacle (bool level2Enable)
	{
		GestureGameObject.SetActive (true);
		GestureGameObject.renderer.material.color = new Color (1f, 1f, 1f, 0f);
		startPos = GestureGameObject.transform.position;
		if (!level2Enable) {
			return;
		}
		foreach (Transform t in transformList) {
			// The int Random.Range excludes its maximum, so the index runs from 0 to Count-1. An
			// empty list throws here. Each copy is turned -90° about the y axis.
			GameObject g = (GameObject)Instantiate (obstacleList [UnityEngine.Random.Range (0, obstacleList.Count)].gameObject, t.position, Quaternion.Euler (0f, -90f, 0f));
			if (g.gameObject.tag == "BreakableObject") {
				g.transform.position = g.transform.position + new Vector3 (0f, 5f, 0f);
			}
		}
	}
	public void DisableGesture ()
	{
		GestureGameObject.SetActive (false);
	}

	public void DirectionOfGesture (Direction d)
	{

		try {
			if (GestureGameObject == null) {
				return;
			}
			GestureGameObject.transform.position = startPos;
			GestureGameObject.renderer.material.color = new Color (1f, 1f, 1f, 1f);
			
			Vector3 newVect = Vector3.zero;
			if (d == Direction.up || d == Direction.down) {
				// Vertical swipes move to absolute y 50 or -50, whatever the start height.
				float _up_down = (d == Direction.up) ? 50 : -50;
				newVect = new Vector3 (GestureGameObject.transform.position.x, _up_down, GestureGameObject.transform.position.z);
			} else {
				// Horizontal swipes target absolute z 4950 for right and 5050 for left.
				float _lf_rt = (d == Direction.right) ? 4950 : 5050;
				newVect = new Vector3 (GestureGameObject.transform.position.x, GestureGameObject.transform.position.y, _lf_rt);
			}
			// The move lasts 1.5 s but the fade ends after 1 s, so the hint is invisible before it
			// stops.
			iTween.MoveTo (GestureGameObject, newVect, 1.5f);
			iTween.FadeTo (GestureGameObject, iTween.Hash ("alpha", 0, "time", 1));
		} catch (Exception e) {
			print (e.ToString ());
		}
	}
}
