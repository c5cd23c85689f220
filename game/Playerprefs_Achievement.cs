/*
 * Tracks a few one-time achievements in static state and unlocks them through
 * GlobalManager.UnlockAchievement. Init has to run first. It caches whether the 1K and 10K
 * achievement keys already exist in PlayerPrefs, and it reads the stored total score. The two
 * distance checks then return early once their achievement is marked as earned. The level and
 * power-up checks unlock every time their condition holds.
 */
using UnityEngine;

/// <summary>
/// Handle Achievements,setPlayerprefs ect.
/// </summary>
public class Playerprefs_Achievement : MonoBehaviour {


	private static int previousTotalScore;
	private static bool TenThousandRunEnable;
	private static bool ThousandRunEnable;

	private static int TenThousandRun=10000;
	private static int ThousandRun=1000;

	public static void Init(){
		ThousandRunEnable=PlayerPrefs.HasKey(GlobalManager.achievementID_1KMeter);
		TenThousandRunEnable=PlayerPrefs.HasKey(GlobalManager.achievementID_10KMeter);
		// getTotalScore also seeds a missing "totalScore" key with 0, so a first launch starts
		// from a cached total of 0.
		previousTotalScore=getTotalScore();
	}




	public static void ThousandRunMeterGame(int score){ //In the Game
		if(ThousandRunEnable){
			return;
		}
		// Uses >=, so a score of exactly 1000 qualifies; the score is also saved under its own key
		// before unlocking.
		if(score>=ThousandRun){
			PlayerPrefs.SetInt("ThousandMeterRuninGame",score);
			GlobalManager.UnlockAchievement(GlobalManager.achievementID_1KMeter,100);
			ThousandRunEnable=true;
		}

	}

	public static void TenThousandMeterRun(int score){
		if(TenThousandRunEnable){
			return;
		}
		// Strict > on the sum of this run and the cached total. Example: 9500 stored plus 600
		// gives 10100, which unlocks; 9400 plus 600 is exactly 10000 and does not.
		if((score+previousTotalScore)>TenThousandRun){
			GlobalManager.UnlockAchievement(GlobalManager.achievementID_10KMeter,100);
			TenThousandRunEnable=true;
		}
	}
	public static void completeAllLevel(bool[] levelEnable){

		if(AllLevelUnlock(levelEnable)){
			GlobalManager.UnlockAchievement(GlobalManager.achievementID_LevelsUnlocked,100);
		}
	}
	
	public static void warriorSelected(){
		if(PlayerPrefs.HasKey(GlobalManager.achievementID_GetWarrior)){
			return;
		}
		GlobalManager.UnlockAchievement(GlobalManager.achievementID_GetWarrior,100);
	}
	
	private static int getTotalScore(){
		if(!PlayerPrefs.HasKey("totalScore")){
			PlayerPrefs.SetInt("totalScore",0);
		}
		return PlayerPrefs.GetInt("totalScore");
	}

	public static void allPowerUpdate(bool a){
		if(a){
			GlobalManager.UnlockAchievement(GlobalManager.achievementID_PowerUpUpgrade,100);
		}
	}
	/// <summary>
	/// Returns false at the first locked entry; an empty array returns true.
	/// </summary>
	private static bool AllLevelUnlock(bool[] hs){
		for(int i=0;i<hs.Length;i++){
			if(!hs[i]){
				return false ;
			}
		}
		return true;
	}
	


}
