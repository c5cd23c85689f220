/*
 * Keeps one persistent object that holds the leaderboard and achievement ids and sets up
 * attribution tracking and analytics. About 4.25 s after start it signs in to Google Play Games if
 * the user is not already signed in. The static helpers report scores and progress only while a
 * user is signed in and otherwise do nothing.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

public class GlobalManager : MonoBehaviour
{
	public int frameFreq = 30;

	//City leaderboard Id
	public static string City_LeaderboardId = "YOUR_CITY_LEADERBOARD_ID";
	//forest leaderboard Id
	public static string Forest_LeaderboardId = "YOUR_FOREST_LEADERBOARD_ID";
	//highway leaderboard Id
	public static string Highway_LeaderboardId = "YOUR_HIGHWAY_LEADERBOARD_ID";

	/// <summary>
	/// Chooses the leaderboard by comparing the loaded scene name with LevelScreen.levelNames
	/// entries 0, 1 and 2. Any other scene gives an empty string.
	/// </summary>
	public	static	string currentLeaderBoardId {
		get {
			if (Application.loadedLevelName == LevelScreen.levelNames [0]) {
				return		City_LeaderboardId;
			} else if (Application.loadedLevelName == LevelScreen.levelNames [1]) {
				return		Forest_LeaderboardId;
			} else if (Application.loadedLevelName == LevelScreen.levelNames [2]) {
				return		Highway_LeaderboardId;
			}
			return	string.Empty;
		}
	}

	public static string AnalyticsProjectID = "YOUR_UNITY_ANALYTICS_PROJECT_ID";

	public static string achievementID_1KMeter = "YOUR_ACHIEVEMENT_1K_METER_ID";
	public static string achievementID_10KMeter = "YOUR_ACHIEVEMENT_10K_METER_ID";
	public static string achievementID_LevelsUnlocked = "YOUR_ACHIEVEMENT_LEVELS_UNLOCKED_ID";
	public static string achievementID_PowerUpUpgrade = "YOUR_ACHIEVEMENT_POWERUP_UPGRADE_ID";
	public static string achievementID_GetWarrior = "YOUR_ACHIEVEMENT_GET_WARRIOR_ID";

	void Awake ()
	{
		DontDestroyOnLoad (transform.gameObject);
		// The manager kept from an earlier load survives; a newer copy destroys itself.
		GameObject[] other = GameObject.FindGameObjectsWithTag ("GlobalManager");
		for (int i = 0; i < other.Length; i++) {
			// Destroy takes effect at the end of the frame, so the tracking calls below still run
			// on a copy being removed.
			if (other [i] != gameObject)
				Destroy (gameObject);
		}
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID ("YOUR_APP_ID");
		AppsFlyer.setCollectIMEI (false);
		AppsFlyer.setCollectAndroidID (false);
		AppsFlyer.trackAppLaunch ();
	}

	// Use this for initialization
	void Start ()
	{

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		UnityAnalytics.StartSDK (AnalyticsProjectID);
		// The delay works out to 4.25 s.
		Invoke ("Init", 1.25f + 3);
	}

	void Init ()
	{

		Debug.Log ("Haha");

		if (!Authenticated) {

			Authenticate ();
		}
	}

	void Update ()
	{
		// With frameFreq 30, a collection runs on frames 0, 30, 60 and so on. A frameFreq of 0
		// makes the modulo throw.
		if (Time.frameCount % frameFreq == 0) {
			System.GC.Collect ();
		}
	}

	public static void submitAnalyticsEvent (string eventName, Dictionary<string,object> dict)
	{
		// Every event name gets the "Tuco_" prefix.
		UnityAnalytics.CustomEvent ("Tuco_" + eventName, dict);
	}

	public void Authenticate ()
	{
		// Makes Play Games the Social.Active platform, which Authenticated and the report methods
		// then use.
		PlayGamesPlatform.Activate ();
		Social.localUser.Authenticate ((bool success) => {//authenticateLocalPlayer
			if (success) {
				Debug.Log ("Login successful!");
			} else {
				Debug.LogWarning ("Failed to sign in with Google Play Games.");
			}

		}
		);
	}
	
	public static bool Authenticated { get { return Social.Active.localUser.authenticated; } }

	public static void ShowLeaderBoard ()
	{
		Social.ShowLeaderboardUI ();
	}

	public static void ShowAchievementUI ()
	{
		Social.ShowAchievementsUI ();
	}

	public static void UnlockAchievement (string achievementID, float step)
	{
		if (Authenticated) {
			Social.ReportProgress (achievementID, step, (bool result) => {
				if (result) {
					Debug.Log ("Successfully reported achievement progress");	
					// Records the success locally under the achievement id as its key.
					PlayerPrefs.SetInt (achievementID, 1);
				} else
					Debug.Log ("Failed to report achievement");
			});
		}
	}

	public static void PostToLeaderboard (string leaderboardID, int score)
	{
		if (Authenticated) {
			Social.ReportScore (score, leaderboardID, (bool success) => {
				Debug.Log (success ? "Reported score successfully" : "Failed to report score");
			});
		}
	}
}
