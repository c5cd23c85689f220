/*
 * Drives the track-selection panel: it slides in and out, shows either a play button or the peanut
 * price for the selected track, unlocks tracks by spending peanuts, and loads the chosen track's
 * scene. LevelSelectionManager sets the static LevelSelectionManager.level and calls Init and
 * changeUI, while Awake wires the play, unlock, back and leaderboard buttons. Track 1 loads its
 * scene directly. Tracks 2 and 3 first get an asset bundle, either from a cached file under
 * persistentDataPath when its saved version is current or from the asset server, and a downloaded
 * file and its version are then saved. A failed fetch closes the loading screen and shows the
 * confirmation box with one dismiss button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelScreen : MonoBehaviour
{
    public GameObject peanutStatus;
    public GameObject PlayButton_Screen;
    public GameObject Gesture;
    public List<exSpriteFont> exSprite;
    public List<GameObject> delegatButton;
    public List<GameObject> Others;

    public static bool LevelScreenEnable;
    public static bool level_LoadingEnable;
    
    /// <summary>
    /// Indexed by track number minus one and filled by Init, so Init must run before any unlock
    /// click or changeUI lookup.
    /// </summary>
    public static int[] NeedPeanuts_To_UnlockLevels;

    public LevelSelectionManager levelSelectionManagerCS;
    public ConfirmationDialogueBoxManager ConfirmationDialogueBoxManagerCS;
   
    public LoadingScreenManager LoadingScreenManagerCS;

    /// <summary>
    /// Kept across loads so that the previous track's bundle can be unloaded before another is
    /// fetched.
    /// </summary>
    public static AssetBundle bundle = null;
    /// <summary>
    /// Bundle version per track expected by this build. A cached file is reused only if its saved
    /// version is at least this value, and the download path contains it.
    /// </summary>
    public static int[] currentBundleVersion = { 3, 3, 3 };
    public static string[] levelNames = { "City", "Forest", "Highway" };
    public string assetServerName = "https://assets.example/game/version/";

    void Awake()
    {
        // On first run the saved versions equal the current ones, so whether a bundle is reused
        // then depends only on its file existing.
        if (!PlayerPrefs.HasKey("savedBundleVesrion"))
        {
            PlayerPrefsX.SetIntArray("savedBundleVesrion", currentBundleVersion);
        }
        level_LoadingEnable = false;
        LevelScreenEnable = false;
        peanutStatus.SetActive(false);

        delegatButton[0].GetComponent<Button_Script>().OnButtonClick=()=>
        {
            StartCoroutine("AnimatingLoadingScreen");
        };

        delegatButton[1].GetComponent<Button_Script>().OnButtonClick=()=>
        {
            // Unlocking acts only for tracks 2 and 3. UnlockNextLevel deducts the price when the
            // balance covers it, and then the play button shows, updateLevel writes the track's
            // key and an analytics event is sent. Otherwise the pop-up shows the shortfall, e.g. a
            // price of 2000 with 1500 peanuts shows 500.
            if (LevelSelectionManager.level == LevelSelectionManager.level_Current.level2)
            {
                if (PeanutsManager.UnlockNextLevel(NeedPeanuts_To_UnlockLevels[1]))
                {
                    changeUI(true, 0);
                    levelSelectionManagerCS.updateLevel(LevelSelectionManager.levels[1]);
                    Playerprefs_Achievement.completeAllLevel(levelSelectionManagerCS.levelEnable);
                    Dictionary<string, object> level = new Dictionary<string, object>();
                    level.Add("LevelUnlock", levelNames[1]);
                    GlobalManager.submitAnalyticsEvent("LevelUnlock", level);
                }
                else
                    OppsSorry(NeedPeanuts_To_UnlockLevels[1] - PeanutsManager.totalCollectedPeanuts);
            }
            else if (LevelSelectionManager.level == LevelSelectionManager.level_Current.level3)
            {
                if (PeanutsManager.UnlockNextLevel(NeedPeanuts_To_UnlockLevels[2]))
                {
                    changeUI(true, 0);
                    levelSelectionManagerCS.updateLevel(LevelSelectionManager.levels[2]);
                    Playerprefs_Achievement.completeAllLevel(levelSelectionManagerCS.levelEnable);
                    Dictionary<string, object> level = new Dictionary<string, object>();
                    level.Add("LevelUnlock", levelNames[2]);
                    GlobalManager.submitAnalyticsEvent("LevelUnlock", level);
                }
                else
                    OppsSorry(NeedPeanuts_To_UnlockLevels[2] - PeanutsManager.totalCollectedPeanuts);
            }
        };

        // For the back button the click handler sits on its first child.
        delegatButton[2].transform.GetChild(0).GetComponent<Button_Script>().OnButtonClick=()=>
        {
            Menu_Manager.backButtonAction();
        };

        delegatButton[3].GetComponent<Button_Script>().OnButtonClick=()=>
        {
            GlobalManager.ShowLeaderBoard();
        };
    }

    /// <summary>
    /// Track 1 always costs 0; the two arguments are the prices of tracks 2 and 3.
    /// </summary>
    public void Init(int level2Peanuts,int level3Peanuts)
    {
         NeedPeanuts_To_UnlockLevels = new int[3];
         NeedPeanuts_To_UnlockLevels[0] = 0;
         NeedPeanuts_To_UnlockLevels[1] = level2Peanuts;
         NeedPeanuts_To_UnlockLevels[2] = level3Peanuts;
    }
    
    public void EnableScreen()
    {
        LevelScreenEnable = true;
        Others[0].SetActive(false);
        SoundController.Instance.PopInSoundPlay();

        // The back button and the panel both move for one second, and OnCompleteMethod runs when
        // the panel arrives.
        iTween.MoveTo(delegatButton[2], iTween.Hash("position", delegatButton[2].GetComponent<getPosition>().DestinationPos, "time", 1f));
        // iTween calls OnCompleteMethod by its name.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-500, 0, 60), "time", 1f, "oncomplete", "OnCompleteMethod", "easetype", iTween.EaseType.easeInOutBack));  
    }
    
    public void DisableScreen()
    {
        Others[0].SetActive(false);
        LevelScreenEnable = false;
        SoundController.Instance.PopOutSoundPlay();
        iTween.MoveTo(delegatButton[2], iTween.Hash("position", delegatButton[2].GetComponent<getPosition>().OriginalPos, "time", 1f));
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-500, 500, 60), "time", 1f));
    }

    /// <summary>
    /// When t is true the play button shows and the price is hidden; the price text is set either
    /// way, e.g. to 0 after an unlock.
    /// </summary>
    public void changeUI(bool t, int peanutsTo_requireUnlock_Level)
    {
        PlayButton_Screen.SetActive(t);
        peanutStatus.SetActive(!t);
        exSprite[1].text = peanutsTo_requireUnlock_Level.ToString();
    }

    public void OnCompleteMethod()
    {
        Others[0].SetActive(true);

        //Tutorial
        if (!PlayerPrefs.HasKey("Tutorial_MainScreen3"))
        {
            // The gesture hint runs only once, because the PlayerPrefs key set next marks it as
            // shown; the hand then moves for two seconds and fades over one while the camera
            // scrolls.
            Gesture.GetComponent<SpriteRenderer>().renderer.enabled = true;
            PlayerPrefs.SetString("Tutorial_MainScreen3", "unlocked");
            iTween.MoveTo(Gesture, new Vector3(-500, -60, 0), 2);
            Color t1 = new Color(1, 1, 1, 1);
            Color t2 = new Color(1, 1, 1, 0);
            Gesture.renderer.material.color = t1;
            iTween.ColorTo(Gesture, t2, 1);
            GameObject.Find("Main Camera").GetComponent<Scrolleffect>().moveCamera_ByGesture();
        }
    }
    
    void OppsSorry(int a)
    {
        // Buttons 2 and 3 are the shop and cancel buttons of the confirmation box.
        ConfirmationDialogueBoxManagerCS.EnableScreen(new string[] { "You need more ", a + " Peanuts.!!" }, new int[2] { 2, 3 });
    }

    public void updatecurrentLevel_HighScoreText(int currentLevel_HighScore)
    {
        exSprite[2].text = currentLevel_HighScore.ToString();
    }

    IEnumerator AnimatingLoadingScreen()
    {
        // Unloading with true also destroys the objects loaded from the previous bundle.
        if (bundle) bundle.Unload(true);

        LoadingScreenManagerCS.EnableScreen();
        // This back entry lets the player abort the load; on error it is removed by hand further
        // down.
        Menu_Manager.backButtonList.Add(() =>
        {
            LoadingScreenManagerCS.DisableScreen();
            StopCoroutine("AnimatingLoadingScreen");
        });

        // The enum starts at 1, so level2 gives index 1 into currentBundleVersion and into the
        // saved version array.
        int levelNo = (int)LevelSelectionManager.level - 1;
        string path = string.Empty;
        string prefix = "file://";

        if (LevelSelectionManager.level == LevelSelectionManager.level_Current.level1)
        {
            AsyncOperation load = Application.LoadLevelAsync(GetLevelStringName());
            while (!load.isDone)
            {
                exSprite[3].text = "Loading...";
                LoadingScreenManagerCS.loadingBarMaterial.SetFloat("_Path", load.progress);
                yield return null;
            }
        }
        else
        {
            path = Application.persistentDataPath + "/" + GetLevelStringName() + ".unity3d";
            bool shouldSave = false;
            WWW download;

            // A cached file is used when it exists, a saved version exists for this track and that
            // version is at least the current one; e.g. saved 2 against current 3 forces a
            // download.
            if ((System.IO.File.Exists(path) && PlayerPrefsX.GetIntArray("savedBundleVesrion").Length > levelNo && PlayerPrefsX.GetIntArray("savedBundleVesrion")[levelNo] >= currentBundleVersion[levelNo]) || LevelSelectionManager.level==LevelSelectionManager.level_Current.level1)
            {
                download = new WWW(prefix + path);
            }
            else
            {
                shouldSave = true;
                // Download path: server base, then "android/", the version, "/", the track name
                // and ".unity3d".
                download = new WWW(assetServerName + "android/" + currentBundleVersion[levelNo] + "/" + GetLevelStringName() + ".unity3d");
            }

            string loading = shouldSave ? "Downloading" : "Loading Data...";

            // Only one of these two loops runs, chosen by shouldSave. The fetch fills the first
            // half of the loading bar and the scene load fills the second half.
            while (!download.isDone && shouldSave)
            {
                exSprite[3].text = loading + " " + Mathf.RoundToInt(download.progress * 100) + "%";
                LoadingScreenManagerCS.loadingBarMaterial.SetFloat("_Path", download.progress * 0.5f);
                yield return null;
            }

            while (!download.isDone && !shouldSave)
            {
                exSprite[3].text = loading;
                LoadingScreenManagerCS.loadingBarMaterial.SetFloat("_Path", download.progress * 0.5f);
                yield return null;
            }

            // The loading screen is closed directly rather than through back, so its back entry is
            // popped here.
            if (download.error != null)
            {
                LoadingScreenManagerCS.DisableScreen();
                Menu_Manager.backButtonList.RemoveAt(Menu_Manager.backButtonList.Count - 1);
                ConfirmationDialogueBoxManagerCS.EnableScreen(new string[] { " Something went ", "wrong..!!" }, new int[1] { 4 });
                download.Dispose();
                yield break;
            }
            else
            {
                if (shouldSave)
                {
                    // The file is written and its version recorded only after a download without
                    // error, so a failed download leaves the old version entry as it was.
                    System.IO.File.WriteAllBytes(path, download.bytes); // assetBunlde stored

                    int[] savedBundleVersion = PlayerPrefsX.GetIntArray("savedBundleVesrion");

                    // A saved array shorter than levelNo + 1 is grown to that length, with old
                    // entries copied and gaps left at 0; e.g. saved {3} with levelNo 2 becomes {3,
                    // 0, 3}.
                    if (savedBundleVersion.Length > levelNo)
                    {
                        savedBundleVersion[levelNo] = currentBundleVersion[levelNo];
                    }
                    else
                    {
                        savedBundleVersion = new int[levelNo + 1];
                        for (int i = 0; i < PlayerPrefsX.GetIntArray("savedBundleVesrion").Length; i++)
                        {
                            savedBundleVersion[i] = PlayerPrefsX.GetIntArray("savedBundleVesrion")[i];
                        }
                        savedBundleVersion[levelNo] = currentBundleVersion[levelNo];
                    }

                    PlayerPrefsX.SetIntArray("savedBundleVesrion", savedBundleVersion);
                }
                // The bundle stays in the static field so the next load can unload it.
                bundle = download.assetBundle;
                download.Dispose();
                AsyncOperation load = Application.LoadLevelAsync(GetLevelStringName());
                while (!load.isDone)
                {
                    exSprite[3].text = "Loading...";
                    // 0.5 plus half the scene progress continues the bar from where the fetch left
                    // it.
                    LoadingScreenManagerCS.loadingBarMaterial.SetFloat("_Path", 0.5f + load.progress * 0.5f);
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Maps the selected track to its scene and bundle file name; any other value gives "Main".
    /// </summary>
    string GetLevelStringName()
    {
        if (LevelSelectionManager.level == LevelSelectionManager.level_Current.level1)
            return levelNames[0];
        if (LevelSelectionManager.level == LevelSelectionManager.level_Current.level2)
            return levelNames[1];
        if (LevelSelectionManager.level == LevelSelectionManager.level_Current.level3)
            return levelNames[2];

        return "Main";
    }

}
