/*
 * Runs the main menu: its buttons slide the menu out and open the level, store or peanuts screens,
 * and a static stack of back actions undoes these steps in reverse order. Each opening step pushes
 * a closure onto backButtonList, and backButtonAction runs and pops the newest one. Awake seeds
 * the stack with an exit prompt that is never popped. The Escape key and the back buttons of other
 * screens all go through backButtonAction. The menu also shows the peanut total via
 * PeanutsManager.PeanutAction and plays intro sounds after fixed delays.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Collections;

public class Menu_Manager : MonoBehaviour 
{
    public delegate void BackButton();

    float fResolutionFactor;


    public static GameObject MainCamera;
    public List<GameObject> Menu;
    public List<GameObject> GroupOfCloud;
    public List<GameObject> ColorsSprit_;
    public List<GameObject> delegateButtons;
    public List<exSpriteFont> exSprittext;

    /// <summary>
    /// Static so other screens can push and pop entries; Awake clears it so a reloaded menu starts
    /// with only the exit prompt.
    /// </summary>
    public static List<BackButton> backButtonList = new List<BackButton>();

    public GameObject LevelSelectionScreen;
    public GameObject Store;
    public GameObject ConfirmationDialogueBox;
    public PeanutsScreen PeanutScreenCS;
    public BackButton OnBackButton;

    public static GameObject BackGround;
    public GameObject patch;
    public GameObject sky;
   
    void Awake()
    {
        backButtonList.Clear();
        delegateButtonManagement();
        backButtonList.Add(() =>
        {
            ConfirmationDialogueBox.GetComponent<ConfirmationDialogueBoxManager>().EnableScreen(new string[] { "Are you sure to ", "want to exit game?" },new int[] {0,1});
        });

        StartCoroutine(soundPlay());

        // These static references are looked up by scene object name only while they are null.
        if (BackGround == null)
            BackGround = GameObject.Find("BlackBackground");

        if (MainCamera == null)
            MainCamera = GameObject.Find("Main Camera");

        // Removed again in OnDestroy, so a reloaded menu leaves no stale subscription.
        PeanutsManager.PeanutAction += updatePeanuts;

    }

    void OnDestroy()
    {
        PeanutsManager.PeanutAction -= updatePeanuts;
    }


    void OnGUI()
    {
        // Escape key
        if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Escape)
            backButtonAction();
    }


    public void EnableScreen()
    {
        MainCamera.GetComponent<CameraController_Menu>().lookOn_OldScreenByCamera();
        SoundController.Instance.PopInSoundPlay();
        for (int i = 0; i < Menu.Count; i++)
        {
            // getPosition supplies each item's on-screen position and move time; DisableScreen
            // sends items to OriginalPos instead.
            Vector3 p = Menu[i].GetComponent<getPosition>().DestinationPos;
            iTween.MoveTo(Menu[i], iTween.Hash("position", p, "time", Menu[i].GetComponent<getPosition>().time));
        }

        for (int i = 0; i < ColorsSprit_.Count; i++)
        {
            Color t1 = new Color(1, 1, 1, 0);
            Color t2 = new Color(1, 1, 1, 1);
            ColorsSprit_[i].renderer.material.color = t1;
            iTween.ColorTo(ColorsSprit_[i], t2, 0.7f);
            ColorsSprit_[i].GetComponent<SpriteRenderer>().renderer.enabled = true;
        }
    }
    

    public void DisableScreen()
    {
     

        for (int i = 0; i < Menu.Count; i++)
        {
            Vector3 p = Menu[i].GetComponent<getPosition>().OriginalPos;
            iTween.MoveTo(Menu[i], iTween.Hash("position", p, "time", Menu[i].GetComponent<getPosition>().time));
        }

        for (int i = 0; i < ColorsSprit_.Count; i++)
        {
            Color t1 = new Color(1, 1, 1, 1);
            Color t2 = new Color(1, 1, 1, 0);
            ColorsSprit_[i].renderer.material.color = t1;
            iTween.ColorTo(ColorsSprit_[i], t2, 0.4f);
            ColorsSprit_[i].GetComponent<SpriteRenderer>().renderer.enabled = true;
        }

        for (int i = 0; i < GroupOfCloud.Count; i++)
        {
            // Negating the local position mirrors each cloud through its parent's origin, so the
            // clouds swap sides over two seconds.
            Vector3 p = GroupOfCloud[i].transform.localPosition * -1;
            iTween.MoveTo(GroupOfCloud[i], iTween.Hash("position", p, "islocal", true, "time", 2f));
        }

        SoundController.Instance.PopOutSoundPlay();
        MainCamera.GetComponent<CameraController_Menu>().lookOn_NewScreenByCamera();
    }
    
    

    void delegateButtonManagement()
    {
        delegateButtons[0].GetComponent<Button_Script>().OnButtonClick=()=>
        {
            // Taps are ignored while the camera is still moving between screens, so no second back
            // entry is pushed.
            if (CameraController_Menu.CameraLerpEnable)
                return;

            DisableScreen();
            LevelSelectionScreen.GetComponent<LevelScreen>().EnableScreen();
            backButtonList.Add(() =>
            {
                EnableScreen();
                LevelSelectionScreen.GetComponent<LevelScreen>().DisableScreen();
            });
        };
        delegateButtons[1].GetComponent<Button_Script>().OnButtonClick=()=>
        {
            SoundController.Instance.SoundMusicEnable(LevelSelection.levelName.Main);
        };
       
        delegateButtons[2].GetComponent<Button_Script>().OnButtonClick=()=>
        {
            if (CameraController_Menu.CameraLerpEnable)
                return;

            DisableScreen();
            Store.GetComponent<StoreScreen>().EnableScreen(true);
            backButtonList.Add(() => 
            {
                Store.GetComponent<StoreScreen>().DisableScreen();
                EnableScreen();
            });
        };

        delegateButtons[3].GetComponent<Button_Script>().OnButtonClick = () =>
        {

            if (CameraController_Menu.CameraLerpEnable)
                return;

            DisableScreen();
            PeanutScreenCS.EnableScreen();
            backButtonList.Add(() =>
            {
                PeanutScreenCS.DisableScreen();
                EnableScreen();
            });
        };

        delegateButtons[4].GetComponent<Button_Script>().OnButtonClick = () =>
        {
            GlobalManager.ShowAchievementUI();
        };
    }

    public static void backButtonAction()
    {
        // Back is ignored while the camera's Animator is enabled or a level is loading.
        if (MainCamera.GetComponent<Animator>().enabled||LevelScreen.level_LoadingEnable)
            return;

        // Runs the top action and pops it; at depth 1 the top runs without popping, so the exit
        // prompt stays.
        if (backButtonList.Count > 1)
        {
            // E.g. with [exit prompt, level screen], back runs the level-screen closure and leaves
            // [exit prompt]; a second press runs the exit prompt, which pushes its own close entry
            // through ConfirmationDialogueBoxManager.
            BackButton b = backButtonList[backButtonList.Count - 1];
            b();
            backButtonList.RemoveAt(backButtonList.Count - 1);
        }
        else
        {
            BackButton b = backButtonList[backButtonList.Count - 1];
            b();
        }
    }

    void updatePeanuts()
    {
        exSprittext[0].text = PeanutsManager.totalCollectedPeanuts.ToString();
    }

    IEnumerator soundPlay()
    {
        // The entry sound starts 1.5 seconds after Awake and the menu music one second after that.
        yield return new WaitForSeconds(1.5f);

        SoundController.Instance.PlayerEntrySound();

        yield return new WaitForSeconds(1);

        SoundController.Instance.MainMenuSoundPlay();
    }

    IEnumerator InstantiatePatch()
    {
        yield return new WaitForSeconds(1);
        Instantiate(patch, new Vector3(0, 0, 0), Quaternion.identity);
        sky.SetActive(true);
    }
}
