/*
 * Runs a gesture tutorial once per track, keyed by a PlayerPrefs entry. Awake picks that entry
 * from the selected level. Start returns if the key exists; otherwise it writes the key, prepares
 * GestureTutorialManager and seeds the shared DoneAllSwipe flags. On the cartoon and forest
 * tracks, prompts come from ShowTutorial_ on a two-second timer. On the highway they come from
 * trigger hits while this collider is kept 150 units ahead of FirstCollider.
 */
using UnityEngine;

public class TutorialCollider : MonoBehaviour
{
	private bool TutorialOff;
	// level start position
	public Transform FirstCollider;

	public GestureTutorialManager GestureManagerCS;
	public ControllerScriptCS ControllCS;
	public LevelSelection levelSelectionCS;

	public GameObject ElectricWire;

	/// <summary>
	/// Static and shared across instances; an entry set true means that prompt has been shown or is
	/// not wanted on this track.
	/// </summary>
	public static bool[] DoneAllSwipe ;

	/// <summary>
	/// Each entry is used directly as a PlayerPrefs key; its presence alone marks the tutorial as
	/// seen.
	/// </summary>
	public string[] tutorialName = { //have to be match with level name in LevelSelection.cs
										"level1_Tutorial",
										"level2_Tutorial",
										"level3_Tutorial"
									};
	private string CurrentTutorialName; 
	
	
	void Awake() {
		if (levelSelectionCS.levelSelected ()==LevelSelection.levelName.Cartoon_Track) {
			CurrentTutorialName=tutorialName[0];
		}
		else if(levelSelectionCS.levelSelected ()==LevelSelection.levelName.Forest_Track){
			CurrentTutorialName=tutorialName[1];
		}
		else if(levelSelectionCS.levelSelected ()==LevelSelection.levelName.HighWay_Track){
			CurrentTutorialName=tutorialName[2];
		}
	}


	void Start () 
	{
		if (levelSelectionCS.levelSelected () == LevelSelection.levelName.Cartoon_Track) { // level 1	
			if(PlayerPrefs.HasKey(CurrentTutorialName)){
				return;
			}
			PlayerPrefs.SetInt(CurrentTutorialName,0); // showed to user
			
			GestureManagerCS.InitObstacle(false);
			// Only entry 1 starts true here, so entries 0, 2 and 3 are left for ShowTutorial_ to
			// prompt.
			DoneAllSwipe = new bool[4]{false,true,false,false};
			// First call after 1 second, then every 2 seconds, and never cancelled; once every
			// flag is true the calls do nothing.
			InvokeRepeating ("ShowTutorial_", 1.0f, 2);
			
			// Switches off the wire's collider and shows its first child's mesh.
			ElectricWire.GetComponent<BoxCollider>().enabled = false;
			ElectricWire.transform.GetChild (0).GetComponent<MeshRenderer>().enabled = true;
		}
		
		else if (levelSelectionCS.levelSelected() == LevelSelection.levelName.Forest_Track) // level 2
		{
			if(PlayerPrefs.HasKey(CurrentTutorialName)){
				return;
			}
			PlayerPrefs.SetInt(CurrentTutorialName,0); // showed to user
			GestureManagerCS.InitObstacle(false);
			// Only entry 1 is left false, and ShowTutorial_ prompts it only on the forest track.
			DoneAllSwipe = new bool[4]{true,false,true,true}; //up,jump ,right,left
			InvokeRepeating ("ShowTutorial_", 1.0f, 2);
		}
		
		else if (levelSelectionCS.levelSelected() == LevelSelection.levelName.HighWay_Track) // level 3
		{
			// Highway uses no timer. The first time, it seeds the flags and relies on
			// OnTriggerEnter. Later runs disable gestures, set TutorialOff and turn off this
			// collider, so Update and the triggers stop.
			if(!PlayerPrefs.HasKey(CurrentTutorialName)){
				GestureManagerCS.InitObstacle(true);
				DoneAllSwipe = new bool[4]{true,false,true,true};
			}
			else{
				GestureManagerCS.DisableGesture();
				TutorialOff=true;
				this.gameObject.GetComponent<BoxCollider>().enabled=false;
				return;
			}
			
			PlayerPrefs.SetInt(CurrentTutorialName,0); // showed to user
		}
	}

	void Update(){
		if(TutorialOff){
			return;
		}
		if (levelSelectionCS.levelSelected()==LevelSelection.levelName.HighWay_Track) // tutorial collider movement
		{
			// Repositions every frame to 150 units further along x than FirstCollider, keeping the
			// same y and z.
			Vector3 newPost=new Vector3(FirstCollider.transform.position.x+150,FirstCollider.position.y,FirstCollider.position.z);
			this.transform.position=newPost;
		}
	}

	

	void OnTriggerEnter(Collider other) 
	{	
		if(TutorialOff){ //Tutorial Is Done
			return;
		}

		if  (levelSelectionCS.levelSelected() == LevelSelection.levelName.HighWay_Track) // highway
		{
			if (other.gameObject.tag == "BreakableObject") // Skating object
			{
				// Not guarded by a flag, so every breakable object hit prompts down again.
				GestureManagerCS.DirectionOfGesture(GestureTutorialManager.Direction.down);
				
			}
			else if (other.gameObject.tag == "block" && !DoneAllSwipe[1])
			{
				// Entry 1 limits the block prompt to the first block hit.
				GestureManagerCS.DirectionOfGesture(GestureTutorialManager.Direction.down);
				DoneAllSwipe[1] = true;	
			}
			else 
			{

				GestureTutorialManager.Direction dir=GestureTutorialManager.Direction.up;

				if(ControllCS.iLanePosition==0){ // middle lane
					// Random.Range with int bounds excludes the upper bound, so the cast yields
					// value 2 or 3.
					dir=(GestureTutorialManager.Direction)Random.Range(2,4); // right ,left
				}
				else if(ControllCS.iLanePosition==-1){ // right lane 
					dir=GestureTutorialManager.Direction.right;
				}
				else if(ControllCS.iLanePosition==1){  // left lane
					dir=GestureTutorialManager.Direction.left;
				}

				// jump defual.
				if(Random.Range(0,4)==0){
					// Roll of 0 among 0 to 3 gives a one-in-four chance of replacing the lane
					// choice with up.
					dir=GestureTutorialManager.Direction.up;
				}

				// The direction's integer value indexes the flags, so each direction is prompted
				// at most once; already-true entries skip the prompt.
				if (!DoneAllSwipe[(int)dir])  
				{
					GestureManagerCS.DirectionOfGesture(dir);
					DoneAllSwipe[(int)dir] = true;
				}
			}
		}
	}


	public void ShowTutorial_() // tutorial show
	{
		// In the middle lane, each call prompts the first unfinished step in this order: down
		// (forest only), up, right, left.
		if (ControllCS.iLanePosition == 0) // middle lane
		{
			if (!DoneAllSwipe[1] && levelSelectionCS.levelSelected() == LevelSelection.levelName.Forest_Track) // level 2
			{
				GestureManagerCS.DirectionOfGesture(GestureTutorialManager.Direction.down); //-> down
				DoneAllSwipe[1] = true;
			}
			else if (!DoneAllSwipe[0]) // up
			{
				GestureManagerCS.DirectionOfGesture(GestureTutorialManager.Direction.up);
				DoneAllSwipe[0] = true;	
			}
			else if (!DoneAllSwipe[2]) {  //right
				
				GestureManagerCS.DirectionOfGesture(GestureTutorialManager.Direction.right);
				DoneAllSwipe[2] = true;	
			}
			else if (!DoneAllSwipe[3]) {  //left
					
					GestureManagerCS.DirectionOfGesture(GestureTutorialManager.Direction.left);
					DoneAllSwipe[3] = true;	
				}
		
		}
		else {
			// Outside the middle lane, each call offers down (forest only); otherwise lane -1 can
			// prompt only right and lane 1 only left.
			if (!DoneAllSwipe[1] && levelSelectionCS.levelSelected() == LevelSelection.levelName.Forest_Track) //jump
			{
				GestureManagerCS.DirectionOfGesture(GestureTutorialManager.Direction.down); //-> down
				DoneAllSwipe[1] = true;	
			}
			else if (ControllCS.iLanePosition == -1 && !DoneAllSwipe[2]) // left
			{
				
				GestureManagerCS.DirectionOfGesture(GestureTutorialManager.Direction.right);
				DoneAllSwipe[2] = true;	
			}
			else if (ControllCS.iLanePosition == 1 && !DoneAllSwipe[3]) // right
			{
				
				GestureManagerCS.DirectionOfGesture(GestureTutorialManager.Direction.left);
				DoneAllSwipe[3] = true;	
			}

		}

	}
}
