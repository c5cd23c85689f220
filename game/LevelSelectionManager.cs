/*
 * Tracks which of three tracks is selected, which ones are unlocked and their high scores, all
 * kept in PlayerPrefs under each track's name key. A track counts as unlocked exactly when its key
 * exists, and the int stored there is its best score. Awake selects track 1, creates track 1's key
 * on first run, reloads flags and scores, and passes LevelScreen the prices of tracks 2 and 3.
 * changeUIofLevelSelection pushes the chosen track's state to LevelScreen and turns the banner.
 */
using UnityEngine;

public class LevelSelectionManager : MonoBehaviour
{
    public LevelScreen levelScreenCS;
    public GameObject levelBanner;

    internal static string[] levels = { "Track1 Name", "Track2 Name", "Track3 Name" };
    internal static int[] levelsScore= new int[3];

    /// <summary>
    /// Parallel to levels and refreshed by updateLevel.
    /// </summary>
    internal bool[] levelEnable;

    public static level_Current level;
    level_Current temp_level;

    void Awake()
    {
        level=level_Current.level1;
        levelEnable= new bool[levels.Length];
       
        if (!PlayerPrefs.HasKey(levels[0]))
        {
            PlayerPrefs.SetInt(levels[0], 0);
            levelsScore[0] = 0;
            levelEnable[0] = true;
        }

         updateLevel(null);
         levelScreenCS.Init(2000,2000);
    }

    void Start()
    {


    }


    public void changeUIofLevelSelection(level_Current f)
    {
        // Selecting the same track again does nothing. temp_level starts at the enum default 0,
        // which matches no track, so the first call always runs.
        if (temp_level == f)
        {
            return;
        }

        if (f == level_Current.level1)
        {
            levelScreenCS.changeUI(levelEnable[0], LevelScreen.NeedPeanuts_To_UnlockLevels[0]);
            levelScreenCS.updatecurrentLevel_HighScoreText(levelsScore[0]);
            iTween.RotateTo(levelBanner.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));
        }
        else if (f == level_Current.level2)
        {
            levelScreenCS.changeUI(levelEnable[1], LevelScreen.NeedPeanuts_To_UnlockLevels[1]);
            levelScreenCS.updatecurrentLevel_HighScoreText(levelsScore[1]);
            // The banner turns 30 degrees per track: 0, 30 and 60.
            iTween.RotateTo(levelBanner.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 30), "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));
        }
        else if(f==level_Current.level3)
        {
            levelScreenCS.changeUI(levelEnable[2], LevelScreen.NeedPeanuts_To_UnlockLevels[2]);
            levelScreenCS.updatecurrentLevel_HighScoreText(levelsScore[2]);
            iTween.RotateTo(levelBanner.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 60), "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));
        }

        level = f;
        temp_level = level;
    }

    public void updateLevel(string playerPrefs_LevelName)
    {
        // Creating a key with score 0 is what unlocks a track.
        if(playerPrefs_LevelName!=null){
        PlayerPrefs.SetInt(playerPrefs_LevelName, 0);
        }
        
        for (int i = 0; i < levels.Length; i++)
        {
            levelEnable[i] = PlayerPrefs.HasKey(levels[i]);
            if (PlayerPrefs.HasKey(levels[i]))
                levelsScore[i] = PlayerPrefs.GetInt(levels[i]);
        }
    }

    public static void UpdateHighScore_(LevelSelection.levelName d,int score)
    {
        // The enum value of d indexes levels directly; a missing key reads as 0, and the stored
        // score only ever goes up.
        int oldScore = PlayerPrefs.GetInt(levels[(int)d]);
        if (score > oldScore)
        {
            PlayerPrefs.SetInt(levels[(int)d], score);
        }
    }

    public enum level_Current
    {
        level1 = 1,
        level2 = 2,
        level3 = 3,
    }

}
