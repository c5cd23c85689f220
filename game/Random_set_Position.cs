/*
 * Places a wire or electrician obstacle at a random spot taken from inspector arrays and drives
 * the electrician's look animation. Start rolls the position once and finds the player mesh and
 * game script that Update needs; ChangeRandomPosition can re-roll it later. Update fires the view
 * trigger matching the obstacle's facing while the player is within 150 units.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Random_set_Position : MonoBehaviour 
{
	public enum Obstacles
	{
		Electric_Wire,
		Eletrician,
	}
	
	public Obstacles Obstacle;
	private GameObject PlayerPosition;
	private InGameScriptCS hInGameScriptCS;
	
	public bool animStart;
	
	private Animator animEletrician; 
	public float[] Xvalue;
	public float[] Zvalue;
	
	public float[] YRotation;
	
	void Start () 
	{
		ChangeRandomPosition();
		if(Obstacle == Obstacles.Eletrician){
			animEletrician = transform.GetComponent<Animator>();
		}
		PlayerPosition = GameObject.Find("Player/PlayerRotation/PlayerMesh/Prisoner(MecAnim)").gameObject;
		hInGameScriptCS = (InGameScriptCS) GameObject.Find("Player").GetComponent(typeof(InGameScriptCS));
	}
	
	public void ChangeRandomPosition () {
		
		if(Obstacle == Obstacles.Electric_Wire)
		{
			
			if(Xvalue.Length > 0)
			{
				// The int overload of Random.Range excludes the max, so every index from 0 to
				// Length - 1 can come out.
				transform.position = new Vector3(transform.position.x,transform.position.y,Xvalue[Random.Range(0, Xvalue.Length)]);
			}
		}
		else if(Obstacle == Obstacles.Eletrician)
		{
			// Either array empty leaves the position as it is, as there is nothing to pick from.
			if(Zvalue.Length == 0 || Xvalue.Length == 0){
				
				return;
			}
			
			// One index picks both the z value and its YRotation entry, so YRotation needs at
			// least as many entries as Zvalue.
			int Random_Position = Random.Range(0,Zvalue.Length);
			
			transform.localPosition = new Vector3(Xvalue[Random.Range(0, Xvalue.Length)],transform.position.y,Zvalue[Random_Position]);
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,YRotation[Random_Position],transform.localEulerAngles.z);
		}
	}
	
	void Update () 
	{
		// animEletrician is set only for the Eletrician type, so wire obstacles stop here every
		// frame.
		if(animEletrician == null || !hInGameScriptCS.IsGameStarted() || hInGameScriptCS.IsGameOver()){
			return;
		}
		
		
		if(GetAnimOfElectrician().Equals("RightHit") && Vector3.Distance(PlayerPosition.transform.position,transform.position) < 150.0f){
			animEletrician.SetTrigger("RightViewTrigger");
		}else if(GetAnimOfElectrician().Equals("LeftHit") && Vector3.Distance(PlayerPosition.transform.position,transform.position) < 150.0f){
			animEletrician.SetTrigger("LeftViewTrigger");
		}else{
			// GetAnimOfElectrician always returns one of the two names, so this runs only when the
			// player is 150 units or more away.
			animEletrician.ResetTrigger("RightViewTrigger");
			animEletrician.ResetTrigger("LeftViewTrigger");	
		}
	}
	
	private string GetAnimOfElectrician(){
		
		// A yaw strictly between 180 and 250 gives RightHit; any other, such as 90 or 300, gives
		// LeftHit.
		if( transform.eulerAngles.y > 180)
		{
			if(transform.eulerAngles.y < 250)
			{
				return "RightHit";
			}
		}
		
		return "LeftHit";
	}
	
	public void PlayAnimOnElectrician(){
		
		animEletrician.SetTrigger(GetAnimOfElectrician());
	}
	
}
