/*
 * Drives the peanuts purchase panel. Start binds the back button to the menu's back action and the
 * three peanut buttons to store purchase indices 0, 1 and 2. EnableScreen and DisableScreen slide
 * the panel in and out with iTween and keep the shared static PeanutScreenEnable flag in step.
 * Both read StoreScreen.StoreScreenEnable to decide whether the shared menu background must be
 * moved, so the panel can open either alone or over the store.
 */
using UnityEngine;
using System.Collections.Generic;

public class PeanutsScreen : MonoBehaviour {
	public GameObject BackButton;
	public List<GameObject> PeanutsButton;

	/// <summary>
	/// Static so other scripts can check it without a reference to this component; it is true
	/// between EnableScreen and DisableScreen.
	/// </summary>
	public static bool PeanutScreenEnable;

	void Start () {
		BackButton.GetComponent<Button_Script> ().OnButtonClick = () => {
			Menu_Manager.backButtonAction();
		};

		// List order fixes the product: element 0 buys index 0, and so on. The list needs at least
		// three entries or Start throws.
		PeanutsButton[0].GetComponent<Button_Script> ().OnButtonClick = () => {
			StoreUI_Android.InApp_Instance.PurchaseClick(0);
		};

		PeanutsButton[1].GetComponent<Button_Script> ().OnButtonClick = () => {
			StoreUI_Android.InApp_Instance.PurchaseClick(1);
		};

		PeanutsButton[2].GetComponent<Button_Script> ().OnButtonClick = () => {
			StoreUI_Android.InApp_Instance.PurchaseClick(2);
		};
	}

	public void EnableScreen(){		
		// Only when the store is closed does the panel place and fade the background itself. With
		// the store open this step is skipped and the background is left as it is.
		if(!StoreScreen.StoreScreenEnable){
			Menu_Manager.BackGround.transform.position = new Vector3 (-500, 0, 20);
			Menu_Manager.BackGround.GetComponent<MeshRenderer> ().enabled = true;
			Menu_Manager.BackGround.renderer.material.color = new Color (0f,0f,0f,0f);
			// Dividing by 255 gives (0,0,0,1), so the background fades from fully transparent to
			// opaque black over half a second.
			iTween.ColorTo(Menu_Manager.BackGround,new Color(00f,00f,00f,255f)/255f,0.5f);
		}
		PeanutScreenEnable = true;
		GlobalManager.submitAnalyticsEvent ("StoreOpen", new Dictionary<string,object> (){{"StoreOpen",1f}});
		iTween.MoveTo(gameObject, new Vector3(-500,0,-60), 1f);
		SoundController.Instance.PopInSoundPlay ();
	}

	public void DisableScreen(){
		// With the store closed the background moves to z 55. With the store open it moves to z 20
		// only if the level screen is also open; otherwise it stays where it is.
		if(!StoreScreen.StoreScreenEnable){
			Menu_Manager.BackGround.transform.position = new Vector3 (-800, 0, 55);	
		}else{
			if(LevelScreen.LevelScreenEnable){
			Menu_Manager.BackGround.transform.position = new Vector3 (-800, 0, 20);	
			}
		}
		PeanutScreenEnable = false;
		iTween.MoveTo(gameObject, new Vector3(-700,0,0), 1f);
		SoundController.Instance.PopOutSoundPlay ();
	}
}
