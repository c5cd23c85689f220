/*
 * Decides whether the player falls when this collider touches objects tagged "FallDownObject",
 * with rules that depend on the selected level. Start resets the static bridge flag and caches the
 * controller and side-collider scripts. On HighWay_Track it disables its own box collider, so no
 * falls are detected there. On Cartoon_Track a fall also needs the side collider to be touching,
 * and OnCollisionStay keeps re-raising the contact flag that a short coroutine clears. On
 * Forest_Track any such contact drops the player at once. An active shield skips both checks.
 */
using UnityEngine;
using System.Collections;

public class PlayerFallingFirstColliderCS : MonoBehaviour {

	public bool CollideWithFallingFirstObject;
	private ControllerScriptCS hControllerScriptCS;
	private PlayerSidesColliderScriptCS hPlayerSidesColliderScriptCS;
	private LevelSelection levelselectionCS;
	int iCount;
	/// <summary>
	/// Static, so it is reset in Start for each new scene.
	/// </summary>
	public static bool fallingFromBridge;

	// Use this for initialization
	void Start () {
		fallingFromBridge = false;
		hControllerScriptCS = GameObject.Find ("Player").GetComponent<ControllerScriptCS> ();
		hPlayerSidesColliderScriptCS = GameObject.Find ("PlayerSidesCollider").GetComponent<PlayerSidesColliderScriptCS> ();
		levelselectionCS = GameObject.Find ("Player").GetComponent<LevelSelection> ();
		if(levelselectionCS.levelSelected() == LevelSelection.levelName.HighWay_Track)
			gameObject.GetComponent<BoxCollider> ().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionEnter(Collision collision){
		// On Cartoon_Track, falls only if the side collider also touches. Otherwise the flag
		// clears after 0.2 s.
		if( levelselectionCS.levelSelected() == LevelSelection.levelName.Cartoon_Track){
			if (PowerupsMainControllerCS.ShieldEnable)
				return;
			if (collision.gameObject.tag == "FallDownObject") {
				CollideWithFallingFirstObject = true;
				if (hPlayerSidesColliderScriptCS.CollideWithSideCollider) {
					PowerupScriptCS.RenderOffParticle ();
					// The particle is hidden first, then the controller's fall coroutine runs on
					// this object.
					StartCoroutine (hControllerScriptCS.FallDown ());
				} else
					StartCoroutine (ColliderBooleanOff ());
			} 
		} else if(levelselectionCS.levelSelected() == LevelSelection.levelName.Forest_Track){
			if (PowerupsMainControllerCS.ShieldEnable)
				return;
			if (collision.gameObject.tag == "FallDownObject") {
				// Only an object named exactly "Bridge" sets the bridge flag.
				if(collision.gameObject.name == "Bridge")
					fallingFromBridge = true;
				PowerupScriptCS.RenderOffParticle ();
				StartCoroutine (hControllerScriptCS.FallDown ());
			} 
		}
	}

	void OnCollisionStay(Collision collision){
		if (collision.gameObject.tag == "FallDownObject") {
			// This runs on every physics step of contact, so the flag stays true while touching
			// even after ColliderBooleanOff clears it.
			CollideWithFallingFirstObject = true;
		} 
	}

	IEnumerator ColliderBooleanOff(){
		yield return new WaitForSeconds (.2f);
		CollideWithFallingFirstObject = false;
	}

	public void DecreaseScale(bool b){
		// Other levels keep their scale unchanged.
		if (levelselectionCS.levelSelected() != LevelSelection.levelName.Forest_Track)
			return;
		// true squashes y to 1.5 and z to 1, and false restores 11 by 4.
		if (b)
			transform.localScale = new Vector3 (11f, 1.5f, 1f);
		else
			transform.localScale = new Vector3 (11f, 11f, 4f);
	}
}
