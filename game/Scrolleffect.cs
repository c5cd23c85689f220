/*
 * Scrolls the level-select camera along x from vertical swipes, with momentum and spring-back at
 * the edges. EasyTouch handlers move currPos while dragging. On_SwipeEnd turns the swipe's
 * distance and duration into a starting speed. Update calls AfterDrag each frame to run that speed
 * down to zero over one second, then writes currPos to the transform. Every handler and Update do
 * nothing unless the level screen is open and Menu_Manager.backButtonList holds exactly two
 * entries.
 */
using UnityEngine;

public class Scrolleffect : MonoBehaviour {

	public float startMousePos = 0;
	public float startTouchTime = 0;
	public float currPos = 0;
	public float currSpeed = 0;
	public float dragTime = 0;
	public float posAfterDrag = 0;
	public float tempdragSpeed = 0;
	bool dragEnd = false;
	bool dragInDir = false;
	public static float maxVal = 0;
	public static float minVal = 0;
	public static float Speed = 0;

	void Start() {
		currPos = transform.position.x;
		maxVal = 4400;
		minVal = 200;
		Speed = 0.25f;
	}

	void OnEnable()
	{
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		EasyTouch.On_TouchDown += On_TouchDown;
	}

	void On_TouchDown(Gesture g)
	{
		if (!ScrollEffectEnable()) {
						return;
				}

		// A touch with under 5 units of vertical movement stops any coasting scroll at once.
		if (Mathf.Abs (g.deltaPosition.y) < 5) {
			tempdragSpeed = 0;
			currSpeed = 0;
		}
	}
	
	void OnDisable()
	{
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
		EasyTouch.On_TouchDown -= On_TouchDown;
	}
	
	void On_SwipeStart(Gesture g)
	{
		if (!ScrollEffectEnable()) {
						return;
				}

		tempdragSpeed = 0;	
		startMousePos = Input.mousePosition.y;
		startTouchTime = Time.realtimeSinceStartup;
		dragEnd = false;
		// Coasting speed starts from a floor of 50; On_SwipeEnd adds the measured swipe speed on
		// top.
		tempdragSpeed = 50;
	}
	
	void On_SwipeEnd(Gesture g)
	{	
		if (!ScrollEffectEnable()) {
						return;
				}

		// Example: a 400-pixel swipe over 0.5 s gives 400 / 0.5 = 800, times 0.25 = 200, so
		// coasting starts at 250.
		tempdragSpeed += ((Mathf.Abs(Input.mousePosition.y - startMousePos)/(Time.realtimeSinceStartup - startTouchTime))*Speed);
		currSpeed = tempdragSpeed;
		dragTime = Time.realtimeSinceStartup;
		posAfterDrag = currPos;
		dragEnd = true;
	}
	
	void On_Swipe(Gesture g)
	{	
		if (!ScrollEffectEnable()) {
						return;
				}

		// A drag step is taken only while the next position stays within 200 of the bounds, which
		// is 0 to 4600 with the defaults. The move is 1.5 times the finger movement and is then
		// clamped, down to 200 - 237 = -37 at the low end.
		if(currPos - g.deltaPosition.y >= (minVal - 200) && currPos - g.deltaPosition.y <= (maxVal + 200)){       
			currPos -= g.deltaPosition.y * 1.5f;
			currPos = Mathf.Clamp(currPos, minVal-237, maxVal + 200);   
			gameObject.GetComponent<CameraController_Menu>().checkStatusOfCurrentLevel();	
		}

		// Swipe direction sets which way momentum carries: up lowers currPos, down raises it.
		if (g.swipe == EasyTouch.SwipeType.Up){  
			dragInDir = true;
		}else if (g.swipe == EasyTouch.SwipeType.Down){
			dragInDir = false;
		}
	}
	
	void Update()
	{
		if (!ScrollEffectEnable()) {
						return;
				}

			AfterDrag();

		transform.position = new Vector3(currPos, transform.position.y, transform.position.z);
	}

	void AfterDrag()
	{
		if (dragEnd) {
			// Coasting runs only inside the bounds. The Lerp factor reaches 1 one second after
			// release, so speed falls linearly from its start value to 0.
			if (posAfterDrag > minVal && posAfterDrag < maxVal && currSpeed > 0) {
					currSpeed = Mathf.Lerp (tempdragSpeed, 0, (Time.realtimeSinceStartup - dragTime) / 1);
					if (dragInDir) {
						currPos -= currSpeed * Time.deltaTime;
					} else {
						currPos += currSpeed * Time.deltaTime;
					}               

					posAfterDrag = currPos;
			} else {
				// Outside the bounds the position eases back toward the nearer limit at 10 times
				// the frame time per frame.
				if (posAfterDrag >= maxVal) {
					currPos = Mathf.Lerp (currPos, maxVal, Time.deltaTime * 10);
				} else if (posAfterDrag <= minVal) {
					currPos = Mathf.Lerp (currPos, minVal, Time.deltaTime * 10);
				}
				currSpeed = 0;
			}
			// Stores the scrolled pose as slot 1 of the camera controller.
			gameObject.GetComponent<CameraController_Menu> ().Camera_pos [1] = transform.position;
			gameObject.GetComponent<CameraController_Menu> ().Camera_Rotation [1] = transform.eulerAngles;
		}

		if (currSpeed > 0) {
			gameObject.GetComponent<CameraController_Menu>().checkStatusOfCurrentLevel();	
		}
	}

	public void moveCamera_ByGesture(){
		// The onupdate callback keeps currPos in step with the tween. Without it, Update would
		// snap the camera back to the old currPos.
		iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (500, transform.position.y, transform.position.z), "time", 1.0f , "onupdate", "currentPositionUpdate"));
	}

	public void currentPositionUpdate(){
		currPos = transform.position.x;
	}

	private bool ScrollEffectEnable(){
		return (Menu_Manager.backButtonList.Count == 2 && LevelScreen.LevelScreenEnable);
	}
}
