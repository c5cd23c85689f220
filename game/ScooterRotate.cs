/*
 * Once the game starts, copies the z tilt of the player's root joint onto this object each frame,
 * keeping its own x tilt and forcing y to 0.
 */
using UnityEngine;

public class ScooterRotate : MonoBehaviour 
{

	private InGameScriptCS GameScript;
	private Transform Player;
	// Use this for initialization
	void Start () 
	{
		GameScript   = GameObject.Find("Player").GetComponent<InGameScriptCS>();
		Player  = GameObject.Find("Player/PlayerRotation/PlayerMesh/Prisoner(MecAnim)/root_cjnt").transform;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameScript.IsGameStarted())
		{

			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,0,Player.transform.localEulerAngles.z);
		
		}
		
	}
}
