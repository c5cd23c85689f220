/*
 * Selects which of two character models is shown and saves the choice in PlayerPrefs under
 * "character". changeCharacter stores a valid index and toggles the renderers of the two model
 * lists so one set is visible and the other hidden. It then mirrors the saved value into the
 * static character field. UnlockAnother_Character spends peanuts once to create the "character2"
 * key, after which choosing the second character costs nothing. Awake also starts a coroutine that
 * turns the model and opens the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player_Manager : MonoBehaviour {
	public enum playerSelEnum{
		charcter1Enum,
		charcter2Enum,
	}

	public GameObject MainCam;
	public static playerSelEnum character;
	public List<SkinnedMeshRenderer> character1,character2;
	public Menu_Manager Menu_ManagerCS;
	void Awake(){
		StartCoroutine(LookingAtCamera());
		// -1 is outside 0..1, so this call only applies the stored choice, defaulting to 0,
		// without changing it.
		changeCharacter (-1);
	}

	void Start () {
	}

	public void changeCharacter(int t){				
		if(!PlayerPrefs.HasKey("character")) {
			PlayerPrefs.SetInt("character",0);
		}
		// Values other than 0 and 1 are ignored, which lets callers pass -1 just to refresh the
		// models.
		if(t > -1 && t < 2) {
			PlayerPrefs.SetInt("character",t);
		}

		bool set =false;

		// Any stored value other than 0 shows the character2 renderers.
		if(PlayerPrefs.GetInt("character") == 0){
			set = true;
		}

		foreach(SkinnedMeshRenderer rt in character1){
			rt.renderer.enabled = set;
		}

		foreach(SkinnedMeshRenderer rt in character2){
			rt.renderer.enabled = !set;
		}	

		character = (playerSelEnum)PlayerPrefs.GetInt("character");

	}

	public bool UnlockAnother_Character(int requiredPeanutsToUnlock_NewCharacter){
	// The key's presence marks the unlock, not its value, which is set to 0 below.
	if (PlayerPrefs.HasKey ("character2")) {				
			changeCharacter(1);	
		return true;
		}else if(!PlayerPrefs.HasKey ("character2") && PeanutsManager.totalCollectedPeanuts - requiredPeanutsToUnlock_NewCharacter >= 0 ){
			PeanutsManager.subPeanuts(requiredPeanutsToUnlock_NewCharacter);
			PlayerPrefs.SetInt("character2", 0);						
			changeCharacter(1);
		return true;
		}

	return false;

	}

	IEnumerator LookingAtCamera(){
		yield return new WaitForSeconds (3);
		iTween.RotateTo(gameObject,new Vector3(transform.eulerAngles.x,298,transform.eulerAngles.z),0.5f);
		// This wait equals the 0.5 s rotate time, so the turn ends before the menu opens.
		yield return new WaitForSeconds (0.5f);	
		Menu_ManagerCS.EnableScreen ();
		yield return new WaitForSeconds (0.5f);			

		GameObject.Find ("Main Camera").GetComponent<Animator> ().enabled = false;
	}
}
