/*
 * Shrinks a clickable sprite while it is pressed and runs a click callback when it is released
 * over it. Awake stores the starting scale and derives a smaller pressed scale from the chosen
 * effect. Press events set the pressed scale and release or exit events restore the normal scale.
 * Update also restores the normal scale on every frame with no touches, so the pressed look only
 * lasts while a touch is down. A completed click plays a button sound before invoking
 * OnButtonClick.
 */
using UnityEngine;

public class Button_Script : MonoBehaviour {

    Vector3 HoverScale;
    Vector3 NormalScale;
    public delegate void ButtonClick();
    /// <summary>
    /// Invoked only on a release over the button, and only if something has been assigned to it.
    /// </summary>
    public ButtonClick OnButtonClick;
    /// <summary>
    /// Set only by Hover_Done, so OnMouseExit restores the scale only after a real press.
    /// </summary>
    bool HoverEnable = false;
    public AudioClip ButtonSoundClip;

    public enum HoverScaleEffect
    {
       /// <summary>
       /// Picks how much Awake shrinks the button. PlayerSelection buttons never change scale.
       /// </summary>
       other, Shopstore, peanutsStore, PlayerSelection
    }


    public HoverScaleEffect whichScale;
    // Use this for initialization
	
    void Awake()
    {
        NormalScale = transform.localScale;
        if (whichScale == HoverScaleEffect.Shopstore)
        {
            // Subtracting leaves z unchanged. For example, a normal scale of (5,5,1) gives a
            // pressed scale of (4,4,1) here and (3.5,3.5,1) in the default branch.
            HoverScale = NormalScale - new Vector3(1, 1, 0);
        }
        else if ( whichScale == HoverScaleEffect.peanutsStore)
        {
            HoverScale = NormalScale - new Vector3(0.2f, 0.2f, 0);
        }
        else
        {
            HoverScale = NormalScale - new Vector3(1.5f, 1.5f, 0);
        }
    }

    // Update is called once per frame
	void Update () {
        if (Input.touchCount == 0)
        {
            transform.localScale = NormalScale;
        }
	}

    void OnMouseExit()
    {
        if (HoverEnable)
        {
            UnHover_Done();
        }
    }

    void OnMouseUp()
    {
        UnHover_Done();
    }

    
    
    void OnMouseDown()
    {
        // Only a single-finger touch triggers the press scale. Mouse-only presses are skipped.
        if (Input.touchCount == 1)
        {
            Hover_Done();
        }
    }

    void OnMouseUpAsButton()
    {
        UnHover_Done();
        
        if (OnButtonClick != null)
        {
            // The UnityEngine.Object truth test treats an unassigned clip as false, so the sound
            // controller's own default click is used instead.
            if (ButtonSoundClip)
            {
                SoundController.Instance.ButtonClickPlay(ButtonSoundClip);
            }
            else
            {
                SoundController.Instance.ButtonClickPlay();
            }
            OnButtonClick();
        }

    }


    void Hover_Done()
    {
        if (whichScale == HoverScaleEffect.PlayerSelection)
            return;

        HoverEnable = true;
        transform.localScale = HoverScale;
    }

    void UnHover_Done(){
        if (whichScale == HoverScaleEffect.PlayerSelection)
            return;
        HoverEnable = false;
        transform.localScale = NormalScale;
    }
}
