/*
 * Obstacle setup and motion for a runner track, driven by the object's tag. Start caches the
 * player's InGameScriptCS and a static player object, both of which MoveCar needs. For a "Car",
 * InitObstacle polls MoveCar every 2 s. A static flag shared by every instance lets only one car
 * chase the player at a time. getDisplacement, getVector3 and getRotation return per-tag placement
 * values and may mirror the obstacle.
 */
using UnityEngine;

public class ObstacleScriptCS : MonoBehaviour {

	private InGameScriptCS hInGameScriptCS;
	public ElementsGeneratorCS.ElementType obstacleAreaType;
	public int frequency;
	public MeshRenderer meshRenderer;
	public BoxCollider boxCollider;
	public float[] DisPlacementFactor;
	public bool DispacementScalefactorEnable;
	private Animator anim;

	/// <summary>
	/// Static, so the first instance to start fills it for all of them.
	/// </summary>
	private static GameObject PlayerPos;
	/// <summary>
	/// Shared by all cars: set when one starts chasing and cleared by its reset or destruction.
	/// </summary>
	private static bool carisMoving;

	// Use this for initialization
	void Start () {
		hInGameScriptCS = GameObject.Find ("Player").GetComponent <InGameScriptCS> ();
		if (PlayerPos == null) {
			PlayerPos = GameObject.Find ("Player").gameObject;
		}
	}

	public void InitObstacle(){

		// Polling starts 1 s after this call and repeats every 2 s.
		if (gameObject.tag == "Car")
			InvokeRepeating ("MoveCar", 1f, 2f);
	}

	public float getDisplacement(float value){
		// DisPlacementFactor must not be empty, or the index below fails. For example, with
		// factors {-1, 1} and value 3, the result is -3 or 3.
		int randomNumber = Random.Range (0, DisPlacementFactor.Length);
		setScaleObstacle (DisPlacementFactor [randomNumber]);
		return value * DisPlacementFactor [randomNumber];
	}

	private void setScaleObstacle(float f){
		if (f == 1 && DispacementScalefactorEnable) {
			// Flips the sign of x scale, so 2 becomes -2. A second call mirrors it back.
			transform.localScale = new Vector3 (transform.localScale.x*-f, transform.localScale.y, transform.localScale.z);
		}
	}

	public Vector3 getVector3(){
		if (gameObject.tag == "BreakableObject")
			return new Vector3 (0, 5f, 0);
		else
			return new Vector3 (0,0,0);
	}
	public Vector3 getRotation(){
		if (gameObject.tag == "BreakableObject" || gameObject.tag == "Car")
			return new Vector3 (transform.localEulerAngles.x, -90, transform.localEulerAngles.z);
		else
			return new Vector3 (transform.localEulerAngles.x, 90, transform.localEulerAngles.z);
	}

	private void MoveCar(){
		// The car chases once within 1800 units. It is recalled only past 2000, so between those
		// distances nothing changes.
		if (Vector3.Distance (this.transform.position, PlayerPos.transform.position) < 1800f && carisMoving == false && hInGameScriptCS.IsGameStarted() && (!hInGameScriptCS.IsGameOver())) {
			// Only while tagged MoveCar does OnCollisionEnter stop it on the runner.
			gameObject.tag = "MoveCar";
			carisMoving = true;
			// The car tweens over 15 s toward a point 500 units short of the player's x, at its
			// own y and z.
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (PlayerPos.transform.position.x - 500f, transform.position.y, transform.position.z), "time", 15.0f, "oncomplete", "reachedCarToPlayer", "oncompletetarget", gameObject));
		} else if (Vector3.Distance (this.transform.position, PlayerPos.transform.position) > 2000f && carisMoving && gameObject.tag == "MoveCar") {
			// Parks the car far away and frees the shared flag for another car.
			gameObject.transform.position = new Vector3 (-3000f, 0, 0);
			gameObject.tag = "Car";
			carisMoving = false;
		} 
	}
	private void OnDestroy(){
		// A chasing car that goes with its patch or scene frees the chase for the next car.
		if (gameObject.tag == "MoveCar")
			carisMoving = false;
	}
	private void OnCollisionEnter(Collision collision){
		if (gameObject.tag != "MoveCar")
			return;
		if (collision.gameObject.layer == 17) {
			iTween.Stop (gameObject);
		}
	}
}
