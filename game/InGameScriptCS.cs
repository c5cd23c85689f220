/*
 * Keeps the run's started, paused and over flags, and handles pausing, game over and level
 * reloads. launchGame records the player's x, and the score is measured from it. Escape or a click
 * on the HUD pause button pauses the game. Resume clears the pause, while the other menu choices
 * reload a level at normal time scale. GameOver acts once: it stops power-ups and the patch
 * animation, reports the score to achievements and shows the game-over menu.
 */
using UnityEngine;
using System.Collections;

public class InGameScriptCS : MonoBehaviour
{
	/// <summary>
	/// This field is static, so Start clears it on each load. Pausing is ignored until it is true.
	/// </summary>
	public static bool backEventActive;

	public MenuScriptCS hMenuScriptCS;
	public GameObject LoadingScreen;
	public PatchAnimationScript hPatchAnimationScript;

	private PowerupsMainControllerCS hPowerupsMainControllerCS;
	private Camera HUDCamera;
	private Transform tHUDPause;
	private RaycastHit hit;
	private bool bGameStarted;
	private bool bGamePaused;
	private bool bGameOver;
	private float fStartX;

	void Start ()
	{
		backEventActive = false;
		hPowerupsMainControllerCS = GetComponent<PowerupsMainControllerCS>();
		HUDCamera = GameObject.Find("HUDMainGroup/HUDCamera").GetComponent<Camera>();
		tHUDPause = GameObject.Find("HUDMainGroup/HUDGroup/HUDPause").transform;
	}

	void Update ()
	{
		if (!backEventActive || !bGameStarted || bGamePaused || bGameOver || ControllerScriptCS.fallD)
			return;
		// A click counts only if, on release, the ray from the HUD camera has HUDPause itself as
		// its hit transform.
		if (Input.GetKeyDown(KeyCode.Escape) || (Input.GetMouseButtonUp(0)
			&& Physics.Raycast(HUDCamera.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform == tHUDPause))
		{
			bGamePaused = true;
			Time.timeScale = 0;
			SoundController.Instance.PauseSounds();
			hMenuScriptCS.displayPauseMenu();
		}
	}

	public void launchGame ()
	{
		bGameStarted = true;
		fStartX = transform.position.x;
	}

	public bool IsGameStarted () { return bGameStarted; }
	public bool IsGameOver () { return bGameOver; }
	public bool isGamePaused () { return bGamePaused; }
	public bool isCustomMenuEnabled () { return hMenuScriptCS && hMenuScriptCS.enabled; }

	public int getLevelScore ()
	{
		// Returns the x gained since launchGame, divided by 10 and truncated. A gain of 1234 units
		// gives 123.
		return bGameStarted ? (int)((transform.position.x - fStartX) / 10f) : 0;
	}

	public void GameOver ()
	{
		// Repeated collisions can call this again; the guard keeps the sound, achievements and
		// menu to one run each.
		if (bGameOver)
			return;
		bGameOver = true;
		hPowerupsMainControllerCS.deactivateAllPowerups();
		if (hPatchAnimationScript)
			hPatchAnimationScript.stopPatchAnimation();
		SoundController.Instance.GameOverSoundPlay();
		Playerprefs_Achievement.ThousandRunMeterGame(getLevelScore());
		Playerprefs_Achievement.TenThousandMeterRun(getLevelScore());
		hMenuScriptCS.displayGameOverMenu();
	}

	public void processClicksPauseMenu (MenuScriptCS.PauseMenuEvents e)
	{
		if (e == MenuScriptCS.PauseMenuEvents.Resume)
		{
			bGamePaused = false;
			StartCoroutine(hMenuScriptCS.showHUDElements());
		}
		else
			ApplicationReload("Main");
	}

	public void procesClicksDeathMenu (MenuScriptCS.GameOverMenuEvents e)
	{
		ApplicationReload(e == MenuScriptCS.GameOverMenuEvents.Menu ? "Main" : Application.loadedLevelName);
	}

	public void ApplicationReload (string level)
	{
		// Time.timeScale is global and survives the load, so without this a reload from the pause
		// menu would start frozen.
		Time.timeScale = 1;
		Application.LoadLevel(level);
	}

	public IEnumerator LoadingScreenAnimate (Vector3 pos, bool hide)
	{
		if (!LoadingScreen)
			yield break;
		iTween.MoveTo(LoadingScreen, iTween.Hash("position", pos, "islocal", true, "time", 1f));
		// WaitForSeconds runs on scaled time, so while timeScale is 0 the screen is never hidden.
		yield return new WaitForSeconds(1f);
		if (hide)
			LoadingScreen.SetActive(false);
	}
}
