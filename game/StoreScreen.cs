/*
 * Drives a store menu made of panels that are shown one at a time by moving the selected panel to
 * z 0 and the others to z 500. Start wires the arrow, back, peanut-info, upgrade and character
 * buttons to their actions and then shows the first panel. Left or right swipes and the arrow
 * buttons move the selected index through 0 to 2 with wraparound. EnableScreen and DisableScreen
 * slide the whole store in or out and toggle its panels. A peanut-count event keeps the first text
 * label current.
 */
using UnityEngine;
using System.Collections.Generic;


public class StoreScreen : MonoBehaviour {

    public GameObject Menu;
    public List<GameObject> storeList;
    public List<GameObject> storeActionButton;
    public List<GameObject> powerupUpgrade;
    public List<GameObject> characterSelect;
    public List<GameObject> Othersprite;
    public List<exSpriteFont> exSprittext;

    public List<GameObject> peanutBanners;
    
    public GameObject PeanutsScreen;
    
    /// <summary>
    /// The panel currently shown, kept in the range 0 to 2 by StoreAnimationControl.
    /// </summary>
    int index;

    public GameObject GlowObject;

    public StoreManager storeManagerCS;
    public Player_Manager Player_ManagerCS;
    public ConfirmationDialogueBoxManager ConfirmationDialogueBoxManagerCS;

    /// <summary>
    /// Static, so other scripts can tell whether the store is currently open.
    /// </summary>
    public static bool StoreScreenEnable;


    private void Awake() {
        StoreScreenEnable = false;
        // This subscription lasts for the object's whole lifetime and is removed only in
        // OnDestroy. Swipe handling is tied to OnEnable and OnDisable instead, so swipes are
        // ignored while the store is inactive.
        PeanutsManager.PeanutAction += updatePeanuts;
        // Othersprite[3] stays visible until the "character2" preference key exists. The second
        // character's successful unlock also hides it.
        Othersprite[3].SetActive(!PlayerPrefs.HasKey("character2"));
    }

    

    private void OnEnable() {
        SwipeControlsCS.swipeAction += Swipehere;
    }

    private void OnDisable() {
        SwipeControlsCS.swipeAction -= Swipehere;
    }

    private void OnDestroy() {
        PeanutsManager.PeanutAction -= updatePeanuts;
    }

	// Use this for initialization
	void Start () {
        // Starts at 1, so every panel except the first is pushed back to z 500.
        for (int i = 1; i < storeList.Count; i++)
        {
            activeAnimation(500,i);
        }


        storeActionButton[0].GetComponent<Button_Script>().OnButtonClick = delegate
        {
            StoreAnimationControl("LeftAnimation");
        };

        storeActionButton[1].GetComponent<Button_Script>().OnButtonClick = delegate
        {
            StoreAnimationControl("RightAnimation");
        };

        storeActionButton[2].GetComponent<Button_Script>().OnButtonClick = delegate
        {
            Menu_Manager.backButtonAction();
        };

        //Show PEanut Info
        storeActionButton[3].GetComponent<Button_Script>().OnButtonClick = delegate
        {
            redirectStoretoPeanut();
        };

        //TwoX Peanuts
        powerupUpgrade[0].GetComponent<Button_Script>().OnButtonClick = delegate
        {
            storeManagerCS.TwoxUpgrade();
        };

        //Protected Wires
        powerupUpgrade[1].GetComponent<Button_Script>().OnButtonClick = delegate
        {
            storeManagerCS.WireUpgrade();
        };

        //Rubber Boots
        powerupUpgrade[2].GetComponent<Button_Script>().OnButtonClick = delegate
        {
            storeManagerCS.RubberUpgrade();
        };

        //Lightning Scooter
        powerupUpgrade[3].GetComponent<Button_Script>().OnButtonClick = delegate
        {
            storeManagerCS.ScooterUpgrade();
        };

        //First Charater
        characterSelect[0].GetComponent<Button_Script>().OnButtonClick = delegate
        {
            if (storeManagerCS.JacketPlayerSelected())
            {
                return;
            }
            Player_ManagerCS.changeCharacter(0);

            Othersprite[0].renderer.enabled = true;
            FadeINFadeOut_RightTikMark(Othersprite[2], Othersprite[0]);
        };

        //Second Charater
        characterSelect[1].GetComponent<Button_Script>().OnButtonClick = delegate
        {

            if (!storeManagerCS.JacketPlayerSelected())
            {
                return;
            }

            // Attempts the unlock with a price of 2500 peanuts. A false result opens the dialog
            // below instead.
            if (Player_ManagerCS.UnlockAnother_Character(2500))   //Peanut Amount
            {
                Othersprite[3].SetActive(false);
                Playerprefs_Achievement.warriorSelected();
                Othersprite[1].renderer.enabled = true;
                FadeINFadeOut_RightTikMark(Othersprite[2], Othersprite[1]);
            }
            else
            {

                ConfirmationDialogueBoxManagerCS.EnableScreen(new string[] {"You need more "," Peanuts.!!"}, new int[] {2,3},true);
            }

        };

        StoreAnimationControl("start");
	}



    public void Swipehere(SwipeControlsCS.SwipeDirection d)
    {
        // Swipes do nothing while a confirmation popup is open.
        if (ConfirmationDialogueBoxManager.PopMenuEnable)
        {
            return;
        }

        SoundController.Instance.PopOutSoundPlay();

        // A left swipe advances to the next panel, the same as the right arrow.
        if (d == SwipeControlsCS.SwipeDirection.Left)
        {
            StoreAnimationControl("RightAnimation");
        }
        else if (d == SwipeControlsCS.SwipeDirection.Right)
        {
            StoreAnimationControl("LeftAnimation");
        }
    }




    void Update()
    {

        if (GlowObject != null)
        {
            // Rotates by 1 degree about z on each frame, so the speed depends on the frame rate.
            GlowObject.transform.Rotate((new Vector3(0, 0, 1)));
        }
    }



    internal void redirectStoretoPeanut() {
        // Moves the store up to y 200 over 1 second and pushes a back-button action. That action
        // brings the store back without the background fade and closes the peanuts screen.
        iTween.MoveTo(gameObject, new Vector3(-500, 200, 0), 1);
        PeanutsScreen.GetComponent<PeanutsScreen>().EnableScreen();

        Menu_Manager.backButtonList.Add(delegate
        {
            EnableScreen(false);
            PeanutsScreen.GetComponent<PeanutsScreen>().DisableScreen();
        });
    }



    public void EnableScreen(bool animateBackGround) {
        StoreScreenEnable = true;

        if (animateBackGround)
        {
            Menu_Manager.BackGround.transform.position = new Vector3(transform.position.x, 0, 55);
            Menu_Manager.BackGround.GetComponent<MeshRenderer>().enabled = true;
            Menu_Manager.BackGround.renderer.material.color = new Color(0, 0, 0, 0);
            // Fades the background from transparent black to opaque black over half a second.
            // Dividing by 255 maps the 255 alpha to 1.
            iTween.ColorTo(Menu_Manager.BackGround, (new Color(0, 0, 0, 255)/255), .5f);
        }

        foreach (GameObject store in storeList)
        {
            store.SetActive(true);
        }
        iTween.MoveTo(gameObject, new Vector3(-500, 0, 0), 1);
        SoundController.Instance.PopInSoundPlay();
    }


    public void DisableScreen() {
        StoreScreenEnable = false;
        Menu_Manager.BackGround.transform.position = new Vector3(transform.position.x, 200, 55);

        iTween.MoveTo(gameObject, new Vector3(-500, 200, 0), 1);
        foreach (GameObject store in storeList)
        {
            store.SetActive(false);
        }
        SoundController.Instance.PopOutSoundPlay();
    }

   
    /// <summary>
    /// Any string other than the two animation names resets to the first panel, as Start does with
    /// "start". Wraparound example: from index 2, RightAnimation gives 3, which becomes 0. From 0,
    /// LeftAnimation gives -1, which becomes 2.
    /// </summary>
    public void StoreAnimationControl(string st)
    {
        if (st.Equals("RightAnimation"))
        {
            index++;
        }
        else if (st.Equals("LeftAnimation"))
        {
            index--;
        }
        else
        {
            index = 0;
        }

        if (index > 2)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = 2;
        }


        for (int i = 0; i < storeList.Count; i++)
        {
                if (i == index)
                {
                    activeAnimation(0,i);
                  
                }
                else
                {
                    activeAnimation(500,i);  
                
                }
         }

        try
        {
            // Shows exactly one of the two ribbon sprites, chosen by JacketPlayerSelected. Any
            // exception is only logged.
            Othersprite[0].renderer.enabled =  storeManagerCS.JacketPlayerSelected();
            Othersprite[1].renderer.enabled = !storeManagerCS.JacketPlayerSelected();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
     }

    /// <summary>
    /// c is the z depth to place the panel at, with 0 for the visible panel and 500 for a hidden
    /// one.
    /// </summary>
    private void activeAnimation(float c, int index)
    {
        try
        {
            if (storeList != null)
            {
                storeList[index].transform.position = new Vector3(transform.position.x, transform.position.y, c);
            }
            if (index == 2)
            {
                // The glow sprite is hidden while panel 2 is the one at z 0 and shown otherwise.
                if (GlowObject != null)
                GlowObject.GetComponent<SpriteRenderer>().enabled = ((c == 0) ? false : true);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }


    private void updatePeanuts(){
        exSprittext[0].text = PeanutsManager.totalCollectedPeanuts.ToString();
    }

   

    private void FadeINFadeOut_RightTikMark(GameObject RightMark, GameObject Ribbon)
    {
        // The tick mark starts opaque at scale 5. Over 0.5 seconds it grows to 20 while fading
        // out, as the ribbon fades in from transparent.
        RightMark.transform.localScale = new Vector3(5, 5, 1);
        RightMark.GetComponent<SpriteRenderer>().renderer.enabled = true;
        RightMark.renderer.material.color = new Color(1, 1, 1, 1);
        Ribbon.renderer.material.color = new Color(1, 1, 1, 0);

        iTween.ColorTo(Ribbon, new Color(1, 1, 1, 1), .5f);
        iTween.ScaleTo(RightMark, new Vector3(20, 20, 1), .5f);
        iTween.ColorTo(RightMark, new Color(1, 1, 1, 0), .5f);
    }
}
