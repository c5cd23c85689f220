/*
 * Shows and hides a modal pop-up with two lines of text and a chosen subset of five buttons, which
 * Awake wires to quit, back, shop and cancel handlers. Callers pass the texts and button indices
 * to EnableScreen. It moves the shared black background in front, scales the box in and pushes a
 * closing action onto Menu_Manager.backButtonList, so the No and Cancel buttons close the box by
 * running that back stack. The static PopMenuEnable flag tracks whether the box is open, and
 * DisableScreen places the background according to whether the store or peanuts screen is still
 * open.
 */
using UnityEngine;
using System.Collections.Generic;
public class ConfirmationDialogueBoxManager : MonoBehaviour
{
    Action action;
    public List<GameObject> Buttons;
    public List<exSpriteFont> exsprite;
    public PeanutsScreen peanutScreenManagerCS;
    public StoreScreen StoreScreenCS;

    public static bool PopMenuEnable;

	void Awake ()
    {
        PopMenuEnable = false;
        // Callers choose buttons by these indices, e.g. {0,1} for the exit prompt, {2,3} for the
        // shop offer and {4} for a single dismiss button; indices 3 and 4 share one handler.
        Buttons[0].GetComponent<Button_Script>().OnButtonClick = OnYesButton;
        Buttons[1].GetComponent<Button_Script>().OnButtonClick = OnNoButton;
        Buttons[2].GetComponent<Button_Script>().OnButtonClick = OnShopButton;
        Buttons[3].GetComponent<Button_Script>().OnButtonClick = OnCancelButton;
        Buttons[4].GetComponent<Button_Script>().OnButtonClick = OnCancelButton;
	}
   

    public void EnableScreen(string[] s, int[] b , bool scaleEffect = true)
    {
        PopMenuEnable = true;
        // A z of -90 brings the background in front of the current screen; DisableScreen puts it
        // back at z 55.
        Menu_Manager.BackGround.transform.position = new Vector3(-500, 0, -90);
        ShowMessage_Button(s, b);
        SoundController.Instance.PopInSoundPlay();

        if (scaleEffect)
        {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.25f, "easetype", iTween.EaseType.easeInOutBack));
            // The pushed back action matches the opening mode, so pressing back closes the box the
            // same way it opened, animated or instant.
            Menu_Manager.backButtonList.Add(() => DisableScreen());
        }
        else
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            Menu_Manager.backButtonList.Add(() => DisableScreen(false));
        }    
    }

    
    public void DisableScreen(bool scaleEffect = true)
    {
        PopMenuEnable = false;
        // The background goes to y 0 behind the store or peanuts screen when one of them is open,
        // and to y 200 otherwise; its x follows this box.
        if (StoreScreen.StoreScreenEnable)
        {
            Menu_Manager.BackGround.transform.position = new Vector3(gameObject.transform.position.x, 0, 55);
        }
        else if (!PeanutsScreen.PeanutScreenEnable)
        {
            Menu_Manager.BackGround.transform.position = new Vector3(gameObject.transform.position.x, 200, 55);
        }
        else if (PeanutsScreen.PeanutScreenEnable)
        {
            Menu_Manager.BackGround.transform.position = new Vector3(gameObject.transform.position.x, 0, 55);
        }

        SoundController.Instance.PopOutSoundPlay();

        if (scaleEffect)
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.25f));
        else
            gameObject.transform.localScale = new Vector3(0,0, 0);
    }

    void ShowMessage_Button(string[] s,int [] b_array)
    {
        // Every button is hidden first so that only the indices in b_array show; a null b_array
        // leaves all buttons hidden. s needs at least two strings.
        for (int i = 0; i < Buttons.Count; i++)
        {
            Buttons[i].SetActive(false);
        }

        exsprite[0].text = s[0];
        exsprite[1].text = s[1];

        if (b_array == null)
            return;

        for (int j = 0; j < b_array.Length; j++)
        {
           Buttons[b_array[j]].SetActive(true);
        }
    }
    /// <summary>
    /// From the store, the back action closes this box and the store then redirects to the peanuts
    /// screen. Otherwise the peanuts screen opens and this box closes, and this box's back entry is
    /// swapped for one that closes both, so one back press returns to the screen underneath.
    /// </summary>
    void OnShopButton()
    {
        if (StoreScreen.StoreScreenEnable)
        {
            Menu_Manager.backButtonAction();
            StoreScreenCS.redirectStoretoPeanut();
        }
        else
        {
            peanutScreenManagerCS.EnableScreen();
            DisableScreen(true);
            Menu_Manager.backButtonList.RemoveAt(Menu_Manager.backButtonList.Count - 1);
            Menu_Manager.backButtonList.Add(() =>
            {
                peanutScreenManagerCS.DisableScreen();
                DisableScreen(true);
            });
        }
    }

    void OnCancelButton()
    {
        Menu_Manager.backButtonAction();
    }

    void OnYesButton()
    {
        Application.Quit();
    }

    void OnNoButton()
    {
        Menu_Manager.backButtonAction();
    }

    public delegate void Action();
}
