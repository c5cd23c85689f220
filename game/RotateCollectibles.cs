/*
 * Animates a pickup while the player is near: coins and gifts spin about y at a random speed and
 * direction, and timed power-ups bob on a shared curve. Nothing moves until
 * SetRotateAnimationEnable(true) is called, and LateUpdate skips pickups more than 400 units away
 * or while the game is paused or over.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class RotateCollectibles : MonoBehaviour {

	InGameScriptCS hGameScriptcs;
	Bouncy bouncyeffect;
	public PowerupsMainControllerCS.PowerUps powerupType;
	public float RotateSpeed;
	int RotationDirection;
	bool RotateAnimationEnable=false;
	public float Pos_toBounceObject;
	Transform tPlayer;

	void Start () {
		
		hGameScriptcs = GameObject.Find("Player").GetComponent<InGameScriptCS>();
		bouncyeffect = GameObject.Find("PowerUpBouncyEffectObject").GetComponent<Bouncy>();
		tPlayer = GameObject.Find("Player").transform;

		if(powerupType == PowerupsMainControllerCS.PowerUps.Gift_Peanut || powerupType == PowerupsMainControllerCS.PowerUps.Currency){
			
			
			RotateSpeed = Random.Range(50.0f,150.0f);
			
			// Random.Range(0,100) yields 0 to 99, so 51 to 99 gives -1 and 0 to 50 gives 1.
			if((Random.Range(0,100)) > 50.0f){
				RotationDirection=-1;
			}else{
				RotationDirection = 1;
			}
			
		}
	}


	void LateUpdate () {

		if( hGameScriptcs.isGamePaused() || hGameScriptcs.IsGameOver() || !RotateAnimationEnable || Vector3.Distance(tPlayer.position,transform.position) > 400.0f){
			return;
		}
		
		if(powerupType == PowerupsMainControllerCS.PowerUps.Currency || powerupType == PowerupsMainControllerCS.PowerUps.Gift_Peanut){
			this.transform.Rotate(0, 1 * Time.deltaTime *RotateSpeed* RotationDirection, 0);
			
		}else if(powerupType == PowerupsMainControllerCS.PowerUps.Rubber_Shoes || powerupType == PowerupsMainControllerCS.PowerUps.Scooter || powerupType == PowerupsMainControllerCS.PowerUps.Two_x || powerupType == PowerupsMainControllerCS.PowerUps.Wire_Into_RubberWire)
		{
			
			// Height is Pos_toBounceObject plus the value read from the one Bouncy object, so all
			// power-ups rise and fall together.
			this.transform.position = new Vector3(transform.position.x,Pos_toBounceObject+bouncyeffect.getCurvValue(),transform.position.z);
			
		}
	}
	
	public void SetRotateAnimationEnable(bool b){
		
		RotateAnimationEnable = b;
	}
}
