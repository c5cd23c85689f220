/*
 * Turns a mouse or touch drag into one swipe direction per press. Update runs a three-state flag:
 * a press in the allowed area records the start point, each later frame measures the drag until
 * swipeDirection names a direction, and the flag then resets so the press yields nothing more.
 * Left and right swipes on the Main level are also broadcast through swipeAction, while
 * getSwipeDirection lets a polling caller take the last result.
 */
using UnityEngine;

public class SwipeControlsCS : MonoBehaviour
{
	public delegate void SwipeActionEvent (SwipeDirection d);

	public static SwipeActionEvent swipeAction;

    public enum                     SwipeDirection 
    {
        Null = 0,
        Duck = 1,
        Jump = 2,
        Right = 3,
        Left = 4                            
    }


    LevelSelection levelSelectionCS;
    /// <summary>
    /// A drag must be longer than Screen.width divided by this; on a 1080-pixel-wide screen that is
    /// 72 pixels.
    /// </summary>
    float                           fSensitivity = 15f;
    SwipeDirection                  sSwipeDirection;
    float                           fInitialX;
    float                           fInitialY;
    float                           fFinalX;
    float                           fFinalY;
	
    int                             iTouchStateFlag;

    float inputX, inputY,slope,fDistance;
	internal bool DontSwipeAfterFallingPlayer;


	// Use this for initialization
	void Start ()
	{
		DontSwipeAfterFallingPlayer = false;
		
        fInitialX = 0f;
        fInitialY = 0f;
        fFinalX = 0f;
        fFinalY = 0f;
		
        inputX = 0f;
        inputY = 0f;
		
        iTouchStateFlag = 0;
        sSwipeDirection = SwipeDirection.Null;
		
        levelSelectionCS=GameObject.Find("Player").GetComponent<LevelSelection>();
	}

	// for checking if swipe can occur or not
	bool canSwipe()
	{
		// With the store open, presses count only between 70/480 and 340/480 of the screen height;
		// on a 960-pixel-high screen that is y 140 to 680.
		if(StoreScreen.StoreScreenEnable)
			return (Input.mousePosition.y > (70 * Screen.height/480f) && Input.mousePosition.y < (340 * Screen.height/480f))?true:false;
		else return true;
	}

	void Update ()
	{	
		if(iTouchStateFlag == 0 && Input.GetMouseButtonDown(0) && canSwipe())
		{
			fInitialX = Input.mousePosition.x;
			fInitialY = Input.mousePosition.y;
			sSwipeDirection = SwipeDirection.Null;
			iTouchStateFlag = 1;
		}

		if(iTouchStateFlag == 1)
		{
			fFinalX = Input.mousePosition.x;
			fFinalY = Input.mousePosition.y;
			sSwipeDirection = swipeDirection();
			if(sSwipeDirection != SwipeDirection.Null)
			{
				iTouchStateFlag = 2;
			}
		}

		// Releasing the button ends tracking even when no direction was found, so a short drag is
		// discarded.
		if(iTouchStateFlag == 2 || Input.GetMouseButtonUp(0))
		{
			iTouchStateFlag = 0;
		}

	}

	SwipeDirection swipeDirection(){
		if(ControllerScriptCS.fallD || DontSwipeAfterFallingPlayer)
			return SwipeDirection.Null;

		inputX = fFinalX - fInitialX;
		inputY = fFinalY - fInitialY;
		
		// A purely vertical drag divides by zero and gives an infinite slope, which still lands in
		// the jump or duck branches.
		slope = inputY / inputX;
		
		fDistance = Mathf.Sqrt(Mathf.Pow(fFinalY - fInitialY, 2) + Mathf.Pow(fFinalX - fInitialX, 2));
		
		if(fDistance <= Screen.width / fSensitivity) return SwipeDirection.Null;

		// Steeper than 45 degrees upward is a jump, shallower is left or right, steeper downward
		// is a duck. Example: a drag of (+30, +90) has slope 3 and jumps; (+90, +30) has slope
		// 0.33 and goes right.
		if (inputX >= 0f && inputY > 0f && slope > 1f)
		{
			return SwipeDirection.Jump;
		}
		else if (inputX <= 0f && inputY > 0f && slope < -1f)
		{
			return SwipeDirection.Jump;
		}
		else if (inputX > 0f && inputY >= 0f && slope < 1f && slope >= 0f)
		{
			if(swipeAction != null)
			{
				if(levelSelectionCS.levelSelected()==LevelSelection.levelName.Main)
				{
					swipeAction(SwipeDirection.Right);
				}
			}
			return SwipeDirection.Right;
		}
		else if (inputX > 0f && inputY <= 0f && slope > -1f && slope <= 0f)
		{
			if(swipeAction != null)
			{
				if(levelSelectionCS.levelSelected()==LevelSelection.levelName.Main)
				{
					swipeAction(SwipeDirection.Right);
				}
			}
			return SwipeDirection.Right;
		}
		else if (inputX < 0f && inputY >= 0f && slope > -1f && slope <= 0f)
		{
			if(swipeAction != null)
			{
				if(levelSelectionCS.levelSelected()==LevelSelection.levelName.Main)
				{
					swipeAction(SwipeDirection.Left);
				}
			}
			return SwipeDirection.Left;
		}
		else if (inputX < 0f && inputY <= 0f && slope >= 0f && slope < 1f)
		{
			if(swipeAction != null)
			{
				if(levelSelectionCS.levelSelected()==LevelSelection.levelName.Main)
				{
					swipeAction(SwipeDirection.Left);
				}
			}
			return SwipeDirection.Left;
		}
		else  if (inputX >= 0f && inputY < 0f && slope < -1f)
		{
			// On the Bonus level a downward swipe is reported as no swipe.
			if (levelSelectionCS.level == LevelSelection.levelName.Bonus)
				return SwipeDirection.Null;
			return SwipeDirection.Duck;
		}
		else if (inputX <= 0f && inputY < 0f && slope > 1f)
		{
			if (levelSelectionCS.level == LevelSelection.levelName.Bonus)
				return SwipeDirection.Null;
			return SwipeDirection.Duck;
		}
		return SwipeDirection.Null;
	}

    /// <summary>
    /// Returns the stored direction and clears it, so each swipe is read at most once.
    /// </summary>
    public SwipeDirection getSwipeDirection()
    {
        if (sSwipeDirection != SwipeDirection.Null)
        {
            SwipeDirection D = sSwipeDirection; 
            sSwipeDirection = SwipeDirection.Null;

            return D;
        }
        else
            return SwipeDirection.Null;
    }
}
