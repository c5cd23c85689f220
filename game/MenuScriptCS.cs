/*
 * Drives the in-game pause and game-over menus, the resume countdown, HUD placement and score
 * banking for a running level. Start caches the menu, button and HUD transforms, then a coroutine
 * launches the game after a delay. displayPauseMenu and displayGameOverMenu bank the score, slide
 * a menu on screen with iTween and set CurrentMenu; OnGUI then turns a full mouse press and
 * release into a raycast from the HUD camera that goes to that menu's handler. Resuming closes the
 * pause menu and starts a three-second real-time countdown in LateUpdate before play continues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// This class is responsible for displaying/hiding the menus in the game and stopping the game, as well as
/// links to the main menu and restart.
/// </summary>
public class MenuScriptCS : MonoBehaviour
{
	// Enums
	public enum MenuIDs
	{
		/// <summary>
		/// The numeric values double as indexes into tMenuTransforms and as values of CurrentMenu.
		/// </summary>
		PauseMenu = 0,
		GameOverMenu
	}
	public enum PauseMenuEvents
	{
		Resume = 0,
		MainMenu
	}
	public enum GameOverMenuEvents
	{
		Menu = 0,
		Restart
	}

	//show score on screen
	exSpriteFont ScoreCounterText;
	/// <summary>
	/// Game-over labels, filled by SetScoreOnScreen only when the game is over.
	/// </summary>
	exSpriteFont PeanutsCounterText;
	// Special Menu Pointers
	private Transform tMenuGroup;

	// BUTTON HANDLING
	private int iTapState;

	/* Menu Indexes:
	 * 0 -> Pause Menu
	 * 1 -> Game Over Menu
	 */
	private int CurrentMenu = -1;
	/// <summary>
	/// Sizes for the button arrays; Start fills all four pause slots and both game-over slots by
	/// child path, in the order the click handlers test them.
	/// </summary>
	private int iMainMenuButtonsCount = 7;
	private int iPauseButtonsCount = 4;
	private int iGameOverButtonsCount = 2;
	private int iInstructionsButtonsCount = 1;
	/// <summary>
	/// Screen height over width, minus 1.77; see Awake.
	/// </summary>
	private float aspectRatio;
	private float fResolutionFactor;
	public float getResolutionFactor ()
	{
		return fResolutionFactor;
	}
	public static bool AnimationOnMainMenu;

	private static bool ImmersiveMode;

	private Camera HUDCamera;
	public GameObject hudPauseCounter;
	
	// Misc Scripts
	private CameraControllerCS hCameraControllerCS;
	private InGameScriptCS hInGameScriptCS;
	private PowerupsMainControllerCS hPowerupsMainControllerCS;

	//Level Selection
	private LevelSelection levelselectionCS;
	
	// Misc Transforms
	private Transform[] tMenuTransforms;
	private Transform[] tMainMenuButtons;
	private Transform[] tPauseButtons;
	private Transform TranperentBlackBackGround;
	private TextMesh tmPauseMenuMissionList;
	private Transform[] tGameOverButtons;
	private Transform TranperentBlackBackGroundOfGameOver;
	private Transform[] tInstructionsButtons;
	
	// Gameplay Transforms
	public GameObject BlackBackGround;
	public GameObject whereTosetPos;
	public float startDelay_GameTime;
	
	
	// Misc Vars
	private RaycastHit hit;
	public static bool RestartEnable = false;

	/// <summary>
	/// Resume countdown state: 0 idle, 1 start requested by GameResume, 2 counting down in
	/// LateUpdate.
	/// </summary>
	private int iResumeGameState;
	/// <summary>
	/// Whole seconds of real time when the countdown began, truncated by the int cast.
	/// </summary>
	private int iResumeGameStartTime;
	/// <summary>
	/// Currency units and level score at the previous SetScoreOnScreen call, so each call banks
	/// only the increase since then.
	/// </summary>
	int tempLastScoreNote =0;
	int tempLastScoreNote2 =0;

	//COLLIDER SAMPLING
	public GameObject UIButton;
	private static int index = 0;
	/// <summary>
	/// Awake this instance. Called immediately after instantiation.
	/// </summary>
	void Awake()
	{
		// init player prefs
		Playerprefs_Achievement.Init();
		
		// Worked example: 1080 wide by 1920 high gives 1.7778, minus 1.77 is 0.0078, times 43 is
		// about 0.33 units of offset; wider or taller screens move the offset away from zero.
		aspectRatio = Screen.height * 1.0f / (Screen.width * 1.0f);
		aspectRatio = aspectRatio - 1.77f;
		fResolutionFactor = 43f * aspectRatio;
		
		// The power-up slots below are read from this shifted position, so the translate must come
		// first.
		whereTosetPos.transform.Translate(fResolutionFactor,0f,0f);
		
		//doing for power-ups
		PowerupsMainControllerCS.placesListOfPowerup.Add(new Vector3(whereTosetPos.transform.localPosition.x, -101, 168f));
		// Four slots, left and right of centre by the same x, at two heights.
		PowerupsMainControllerCS.placesListOfPowerup.Add(new Vector3(-whereTosetPos.transform.localPosition.x, -101, 168f));
		PowerupsMainControllerCS.placesListOfPowerup.Add(new Vector3(whereTosetPos.transform.localPosition.x, -87, 168f));
		PowerupsMainControllerCS.placesListOfPowerup.Add(new Vector3(-whereTosetPos.transform.localPosition.x, -87, 168f));



		//COLLIDER SAMPLING
		if (UIButton != null && PlayerFrontColliderScriptCS.testCollider)
		{
			// Both branches set the two player colliders to the static flag and label the debug
			// button to match; nothing is done when UIButton is unassigned.
			GameObject.Find("PlayerFrontCollider").GetComponent<BoxCollider>().enabled = PlayerFrontColliderScriptCS.testCollider; 
			GameObject.Find("PlayerFallingFirstCollider").GetComponent<BoxCollider>().enabled = PlayerFrontColliderScriptCS.testCollider; 
			UIButton.transform.GetChild(0).GetComponent<Text>().text = PlayerFrontColliderScriptCS.testCollider? "COLLIDER ON" : "COLLIDER OFF";
		}
		else if(UIButton != null && !PlayerFrontColliderScriptCS.testCollider){
			GameObject.Find("PlayerFrontCollider").GetComponent<BoxCollider>().enabled = PlayerFrontColliderScriptCS.testCollider; 
			GameObject.Find("PlayerFallingFirstCollider").GetComponent<BoxCollider>().enabled = PlayerFrontColliderScriptCS.testCollider; 
			UIButton.transform.GetChild(0).GetComponent<Text>().text = PlayerFrontColliderScriptCS.testCollider? "COLLIDER ON" : "COLLIDER OFF";
		}
	}
	
	/// <summary>
	/// This function is called after the instantiation process.
	/// Start is only called on an active object.
	/// </summary>
	void Start()
	{
		// Important misc transforms
		HUDCamera = (Camera)GameObject.Find("HUDMainGroup/HUDCamera").GetComponent(typeof(Camera));
		hInGameScriptCS = (InGameScriptCS)GameObject.Find("Player").GetComponent(typeof(InGameScriptCS));
		hPowerupsMainControllerCS = (PowerupsMainControllerCS)GameObject.Find("Player").GetComponent(typeof(PowerupsMainControllerCS));
		hCameraControllerCS = (CameraControllerCS)GameObject.Find("Main Camera").GetComponent(typeof(CameraControllerCS));

		//Level Selection
		levelselectionCS = GameObject.Find("Player").GetComponent<LevelSelection>();
		
		// Menu transform initalization
		tMenuGroup = GameObject.Find("MenuGroup").transform;
		// One slot per MenuIDs value, indexed by the enum's int value.
		tMenuTransforms = new Transform[Enum.GetValues(typeof(MenuIDs)).Length];
		tMainMenuButtons = new Transform[iMainMenuButtonsCount];
		BlackBackGround = tMenuGroup.Find("BlackBackground").gameObject;
		// Pause Menu
		tMenuTransforms[(int)MenuIDs.PauseMenu] = (Transform)tMenuGroup.Find("PauseMenu").GetComponent(typeof(Transform));
		tPauseButtons = new Transform[iPauseButtonsCount];
		tPauseButtons[0] = tMenuTransforms[(int)MenuIDs.PauseMenu].Find("Buttons/Button_Resume");
		tPauseButtons[1] = tMenuTransforms[(int)MenuIDs.PauseMenu].Find("Buttons/Button_Restart");
		tPauseButtons[2] = tMenuTransforms[(int)MenuIDs.PauseMenu].Find("Buttons/Button_Sound");
		tPauseButtons[3] = tMenuTransforms[(int)MenuIDs.PauseMenu].Find("Buttons/Button_Menu");
		TranperentBlackBackGround = tMenuTransforms[(int)MenuIDs.PauseMenu].Find("Background");
		// Game Over Menu
		tMenuTransforms[(int)MenuIDs.GameOverMenu] = (Transform)tMenuGroup.Find("GameOver").GetComponent(typeof(Transform));
		tGameOverButtons = new Transform[iGameOverButtonsCount];
		tGameOverButtons[0]=tMenuTransforms[(int)MenuIDs.GameOverMenu].Find("Buttons/Button_Menu");
		tGameOverButtons[1]=tMenuTransforms[(int)MenuIDs.GameOverMenu].Find("Buttons/Button_Restart");
		ScoreCounterText= (exSpriteFont)GameObject.Find("MenuGroup/GameOver/Buttons/Score/ScoreCounter").GetComponent(typeof(exSpriteFont));
		PeanutsCounterText= (exSpriteFont)GameObject.Find("MenuGroup/GameOver/Buttons/Peanuts/PeanutsCounter").GetComponent(typeof(exSpriteFont));
		TranperentBlackBackGroundOfGameOver  = tMenuTransforms[(int)MenuIDs.GameOverMenu].Find("Background");
		

		//set on-screen info 
		Transform tHUDCurrency = (Transform)GameObject.Find("HUDMainGroup/HUDGroup/HUDCurrencyGroup").GetComponent(typeof(Transform));
		// Currency and score groups shift by the negative factor and the pause button by the
		// positive one, moving them in opposite directions on the x axis.
		tHUDCurrency.transform.Translate(-fResolutionFactor,0f,0f);
		Transform tHUDScore = (Transform)GameObject.Find("HUDMainGroup/HUDGroup/HUDScoreGroup").GetComponent(typeof(Transform));
		tHUDScore.transform.Translate(-fResolutionFactor,0f,0f);

		Transform tHUDPause = (Transform)GameObject.Find("HUDMainGroup/HUDGroup/HUDPause").GetComponent(typeof(Transform));
		tHUDPause.transform.Translate(fResolutionFactor,0f,0f);
		
		
		// Color channels are divided by 255 in BlackBackGroundAnimation, so this fades the black
		// background to alpha 0 over 1.3 seconds.
		BlackBackGroundAnimation(new Color(32,0,0,0),1.3f);

		StartCoroutine(StartGame());
	}

	IEnumerator StartGame()
	{
		StartCoroutine (hCameraControllerCS.EnableAnimatorOnMainCamera(false));
		StartCoroutine (hInGameScriptCS.LoadingScreenAnimate(new Vector3(-3.9f,10,-30f), true));
		// WaitForSeconds uses scaled time, so the launch waits longer if Time.timeScale is below
		// 1.
		yield return new WaitForSeconds(startDelay_GameTime);
		hInGameScriptCS.launchGame ();

		// The HUD reappears half a second after launch through showHUDElements.
		StartCoroutine (showHUDElements ());
		StopCoroutine (StartGame());
	}
	
	public void displayPauseMenu()
	{
		// The score is banked on pause as well as on game over, so SetScoreOnScreen runs on every
		// pause.
		SetScoreOnScreen();
		
		ShowMenu((int)MenuIDs.PauseMenu);
		
	}
	public void displayGameOverMenu(){
		SetScoreOnScreen();
		ShowMenu((int)MenuIDs.GameOverMenu);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// Runs the resume countdown after the pause menu is closed.
	/// </summary>
	void LateUpdate()
	{
		// Real time is used so the countdown advances whatever Time.timeScale holds; timeScale is
		// set back to 1 only when it finishes.
		if(iResumeGameState == 0)
		{
			
		}
		else if(iResumeGameState == 1)
		{			
			// Truncation means the first frame can already show up to a second elapsed: a start at
			// 10.7 stores 10, so the countdown ends 2.3 real seconds later.
			iResumeGameStartTime = (int)Time.realtimeSinceStartup;
			iResumeGameState = 2;
			hudPauseCounter.SetActive(true);
		}
		else if(iResumeGameState == 2)
		{
			
			//just for changeing text of counter
			string strCounter=(Mathf.Round(4-(Time.realtimeSinceStartup-iResumeGameStartTime))).ToString();
			// Worked example: 0.2 s elapsed gives round(3.8) = 4, clamped to 3; 1.6 s gives
			// round(2.4) = 2; 2.6 s gives 1.
			if(Convert.ToInt32(strCounter) >3)
			{
				strCounter="3";
			}
			hudPauseCounter.GetComponent<TextMesh>().text= strCounter;
			// The first child carries a second TextMesh that shows the same digit.
			hudPauseCounter.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text= strCounter;
			
			if((Time.realtimeSinceStartup-iResumeGameStartTime) >= 3)
			{
				hudPauseCounter.SetActive(false);

				if(SoundController.soundEnable)
				{
					SoundController.Instance.ResumeSound();
				}
				hInGameScriptCS.processClicksPauseMenu(PauseMenuEvents.Resume);
				iResumeGameStartTime = 0;
				Time.timeScale = 1;
				iResumeGameState = 0;
			}
		}
		
		
	}
	
	/// <summary>
	/// Called for rendering and handling GUI events.
	/// </summary>
	void OnGUI()
	{	
		// Any touch count above one skips the whole click check for this call.
		if (Input.touchCount > 1)  // for multitouch
			return;
		listenerClicks();
		
	}
	
	/// <summary>
	/// This function will listen for clicks on the screen and send the info to the current menu.
	/// We will get the game object that was clicked on and send it to the respective menu click handler.
	/// </summary>
	void listenerClicks()
	{
		// A tap is handled only after a full press then release; the raycast runs on the next call
		// after the release, at the mouse position read then.
		if(Input.GetMouseButtonDown(0) && iTapState == 0)
		{
			iTapState = 1;
		}
		else if(iTapState == 1)
		{
			if(Input.GetMouseButtonUp(0))
			{
				iTapState = 2;
			}
		}
		else if(iTapState == 2)
		{
			if(Physics.Raycast(HUDCamera.ScreenPointToRay(Input.mousePosition),out hit))
			{
				// With CurrentMenu at -1 (no menu shown) a hit is ignored but the tap state still
				// resets.
				if(CurrentMenu == (int)MenuIDs.PauseMenu)
				{
					handlerPauseMenu(hit.transform);
				}
				else if(CurrentMenu == (int)MenuIDs.GameOverMenu)
				{					
					handlerGameOverMenu(hit.transform);
				}
			}
			iTapState = 0;
		}
		
	}

	private void handlerPauseMenu(Transform buttonTransform)
	{
		// Buttons are matched by reference to the transforms cached in Start, in the order Resume,
		// Restart, Sound, Menu.
		if(tPauseButtons[0] == buttonTransform) // resume
		{
			SoundController.Instance.ButtonClickPlay();
			GameResume();
		}
		else if(tPauseButtons[1] == buttonTransform) // restart
		{
			SoundController.Instance.ButtonClickPlay();
			// Restart reloads the currently loaded level by name.
			hInGameScriptCS.ApplicationReload(Application.loadedLevelName);
		}
		else if(tPauseButtons[2] == buttonTransform) // sound
		{
			SoundController.Instance.ButtonClickPlay();
			SoundController.Instance.SoundMusicEnable(levelselectionCS.levelSelected());
			SoundHandler_();
		}
		else if(tPauseButtons[3] == buttonTransform) // choose other mode
		{
			SoundController.Instance.ButtonClickPlay();
			hInGameScriptCS.processClicksPauseMenu(PauseMenuEvents.MainMenu);
		}
	}
	private void handlerGameOverMenu(Transform buttonTransform)
	{
		if(tGameOverButtons[0]==buttonTransform) //MENU BUTTON
		{
			SoundController.Instance.ButtonClickPlay();
			hInGameScriptCS.procesClicksDeathMenu(GameOverMenuEvents.Menu);
		}
		else if(tGameOverButtons[1]==buttonTransform) // RESTART BUTTON
		{
			SoundController.Instance.ButtonClickPlay();
			hInGameScriptCS.procesClicksDeathMenu(GameOverMenuEvents.Restart);
		}
	}
		
	
	public void ShowMenu(int index)
	{
		// The index must be a valid MenuIDs value, since it indexes tMenuTransforms directly.
		UIOnScreen(tMenuTransforms[index].gameObject, index);
		CurrentMenu = index;
		
		hideHUDElements();
	}

	public void hideHUDElements()
	{
		Transform tHUD = (Transform)GameObject.Find("HUDMainGroup/HUDGroup").GetComponent(typeof(Transform));
		// The HUD is hidden by moving it to y = 1000 rather than deactivating it; showHUDElements
		// moves it back to y = 0.
		tHUD.position = new Vector3 (tHUD.position.x, 1000f, tHUD.position.z);  
		// Turned back on by showHUDElements after its delay.
		InGameScriptCS.backEventActive = false;
	}
	
	public IEnumerator showHUDElements()
	{
		//waiting for 0.5 second then it will show HUD on running time after all other Menu
		yield return new WaitForSeconds(0.5f);
		InGameScriptCS.backEventActive = true;
		Transform tHUD = (Transform)GameObject.Find("HUDMainGroup/HUDGroup").GetComponent(typeof(Transform));
		tHUD.position = new Vector3 (tHUD.position.x, 0f, tHUD.position.z);	  
	}
	
	public void setMenuScriptStatus(bool flag)
	{
		// Disabling the component also stops Unity calling LateUpdate and OnGUI, which freezes the
		// resume countdown and tap listening.
		if(flag != enabled)
			enabled = flag;
	}
	
	public void GameResume()
	{
		CloseMenu((int)MenuIDs.PauseMenu);
		// The next LateUpdate picks this up and starts the countdown.
		iResumeGameState = 1;
	}
	
	
	private void SoundHandler_()
	{
	}
	

	/// <summary>
	/// Sets the score on screen.
	/// </summary>
	private void SetScoreOnScreen()
	{
		// Worked example: at 10 units the first call gives 10 - 0 = 10 and banks 10; at 15 the
		// next call gives 15 - 10 = 5 and banks 5.
		tempLastScoreNote 	= hPowerupsMainControllerCS.getCurrencyUnits() 	- tempLastScoreNote;
		tempLastScoreNote2  = hInGameScriptCS.getLevelScore() 				- tempLastScoreNote2;
		// Labels, analytics and the leaderboard post happen only at game over; peanut and
		// total-score banking happen on every call.
		if(hInGameScriptCS.IsGameOver())
		{
			ScoreCounterText.text = hInGameScriptCS.getLevelScore().ToString();	
			PeanutsCounterText.text = hPowerupsMainControllerCS.getCurrencyUnits().ToString();

			var eventValues = new Dictionary<string, object> {{"GamePlayTime",((int)ControllerScriptCS.gameTimeplay).ToString()},{"PeanutCollected",hPowerupsMainControllerCS.getCurrencyUnits().ToString()},{"LevelPlayed",Application.loadedLevelName},{"CharacterUsed",ControllerScriptCS.getCurrentPlayerName()}};
			GlobalManager.submitAnalyticsEvent("GameOver",eventValues);
			GlobalManager.PostToLeaderboard(GlobalManager.currentLeaderBoardId,hInGameScriptCS.getLevelScore());
		}

		PeanutsManager.addPeanuts(tempLastScoreNote);
		tempLastScoreNote = hPowerupsMainControllerCS.getCurrencyUnits();	

		// When the key is missing it is created at 0 and this call's score increase is not added.
		if(!PlayerPrefs.HasKey("totalScore")){
			PlayerPrefs.SetInt("totalScore",0);
		}else{
			PlayerPrefs.SetInt("totalScore",PlayerPrefs.GetInt("totalScore")+tempLastScoreNote2);
		}

		tempLastScoreNote2 = hInGameScriptCS.getLevelScore();
		// The high score is updated with the full level score on every call.
		LevelSelectionManager.UpdateHighScore_(levelselectionCS.levelSelected(),hInGameScriptCS.getLevelScore());
	}
	void FadeINFadeOut_RightTikMark(GameObject RightMark, GameObject Ribbon)
	{
		print("FadeIn Effect");
		// The tick starts at scale 5 and fully opaque, then grows to 20 while fading out over half
		// a second as the ribbon fades in from transparent.
		RightMark.transform.localScale=new Vector3(5f,5f,1f);
		RightMark.GetComponent<SpriteRenderer>().renderer.enabled=true;
		RightMark.renderer.material.color=new Color(1,1,1,1);
		Ribbon.renderer.material.color=new Color(1,1,1,0);
		iTween.ColorTo(Ribbon,new Color(1,1,1,1),0.5f);                     
		iTween.ScaleTo(RightMark, new Vector3(20f,20f,1f), 0.5f);
		iTween.ColorTo(RightMark, new Color(1,1,1,0), 0.5f);
	}
	/// <summary>
	/// Closes the menu.
	/// </summary>
	/// <param name="index">Index.</param>
	private void CloseMenu(int index)
	{
		// The tween ignores timescale so the menu can animate while the game is stopped;
		// CurrentMenu is cleared right away, so clicks stop reaching the menu before it has moved
		// off.
		iTween.MoveTo(tMenuTransforms[index].gameObject, iTween.Hash("position",new Vector3(0,200,5000),
		                                                             "time",1.5f,
             		                                                    "oncomplete","MenuUpComplete",
		                                                             "oncompletetarget",gameObject,
		                                                             "ignoretimescale",true
		                                                             ));
		// Fades the background alpha to 0 over one second.
		BlackBackGroundAnimation(new Color(32,0,0,0),1f);
		CurrentMenu = -1;
	}
	/// <summary>
	/// Slides the menu to the centre at depth 5000 over 0.8 seconds in real time, then shows the
	/// black background and fades its alpha to 1.
	/// </summary>
	public void UIOnScreen(GameObject b,int index)
	{
		//menu menu come from saide of screen
		iTween.MoveTo(b, iTween.Hash("position",new Vector3(0,0,5000),
		                             "time",0.8f,
		                             "oncomplete","MenuDownComplete",
		                             "oncompletetarget",gameObject,
		                             "ignoretimescale",true));
		
		BlackBackGround.GetComponent<MeshRenderer>().renderer.enabled=true;
		BlackBackGroundAnimation(new Color(32,0,0,255),0.8f);
	}
	
	
	//COLLIDER SAMPLING
	public void ColliderOFf(GameObject g)
	{
		// Flips the front collider, copies the new state to the falling collider, and stores it in
		// the static flag that Awake reads.
		bool _tempCollider = GameObject.Find("PlayerFrontCollider").GetComponent<BoxCollider>().enabled = GameObject.Find("PlayerFrontCollider").GetComponent<BoxCollider>().enabled? false : true; 
		GameObject.Find("PlayerFallingFirstCollider").GetComponent<BoxCollider>().enabled = _tempCollider; 

		g.GetComponent<Text>().text = _tempCollider? "COLLIDER ON": "COLLIDER OFF";
		PlayerFrontColliderScriptCS.testCollider = _tempCollider;
		
	}
	public void BlackBackGroundAnimation(Color c,float time)
	{
		// Channels are divided by 255, so (32, 0, 0, 255) becomes about (0.125, 0, 0, 1).
		iTween.ColorTo(BlackBackGround, iTween.Hash("color",c/255,"time",time,"oncomplete","completFadeEffect",
		                                            "ignoretimescale",true));
	}
}
