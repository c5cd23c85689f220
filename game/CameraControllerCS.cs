/*
 * Keeps the camera level with the player along x once its intro ends. EnableAnimatorOnMainCamera
 * waits fIntroTime, sets the Animator, records the camera's x gap from the player, and then
 * LateUpdate holds that gap.
 */
using UnityEngine;
using System.Collections;

public class CameraControllerCS : MonoBehaviour
{
	public float fIntroTime = 1.5f;

	private Transform tPlayer;
	private float fOffsetX;
	private bool bFollowPlayer;

	void Start ()
	{
		tPlayer = GameObject.Find("Player").transform;
	}

	public IEnumerator EnableAnimatorOnMainCamera (bool b)
	{
		yield return new WaitForSeconds(fIntroTime);
		GetComponent<Animator>().enabled = b;
		fOffsetX = transform.position.x - tPlayer.position.x;
		bFollowPlayer = true;
	}

	void LateUpdate ()
	{
		if (bFollowPlayer)
			transform.position = new Vector3(tPlayer.position.x + fOffsetX, transform.position.y, transform.position.z);
	}
}
