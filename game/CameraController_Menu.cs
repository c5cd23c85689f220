/*
 * Moves a menu camera between two stored poses with iTween and, at start, picks which level's
 * selection UI to show from the camera's x position. The public static CameraLerpEnable flag is
 * set when a tween starts and cleared by the completion callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CameraController_Menu : MonoBehaviour {

	bool SwipeEnable;
	public float firs_cam_Pos, last_cam_Pos;
	public float speed = 1.0f;
	Vector3 first_Vector, last_Vector;
	public List<Vector3> Camera_pos;
	public List<Vector3> Camera_Rotation;
	Vector3 oldPos, oldRotation;
	public static bool CameraLerpEnable;
	private float startTime;
	public LevelSelectionManager LevelSelectionManagerCS;

	// Use this for initialization
	void Start () {
		checkStatusOfCurrentLevel ();
	}

	/// <summary>
	/// Splits x by thirds of last_cam_Pos. With last_cam_Pos 3000, x up to 500 gives level1, x from
	/// 500 to 2000 gives level2, and x above 2000 gives level3. The first matching branch returns.
	/// </summary>
	internal void checkStatusOfCurrentLevel(){

		if (transform.position.x <= (last_cam_Pos/3) - 500) {
			LevelSelectionManagerCS.changeUIofLevelSelection (LevelSelectionManager.level_Current.level1);
			return;
		}

		if ((transform.position.x > (last_cam_Pos/3) -500) && (transform.position.x < last_cam_Pos - last_cam_Pos / 3)) {
			LevelSelectionManagerCS.changeUIofLevelSelection (LevelSelectionManager.level_Current.level2);
			return;
		}

		if (transform.position.x > last_cam_Pos - last_cam_Pos/3) {
			LevelSelectionManagerCS.changeUIofLevelSelection (LevelSelectionManager.level_Current.level3);
			return;
		}

	}


	/// <summary>
	/// Both tweens last 0.5 seconds and use index 1 of the pose lists, so each list needs at least
	/// two entries.
	/// </summary>
	public void lookOn_NewScreenByCamera(){
		CameraLerpEnable = true;
		iTween.MoveTo (this.gameObject,iTween.Hash("position",Camera_pos[1],"time",0.5f,"oncomplete","OnCompleteCamera2"));
		iTween.RotateTo (this.gameObject,iTween.Hash("rotation",Camera_Rotation[1],"time",0.5f,"oncomplete","OnCompleteCamera"));
	}

	public void lookOn_OldScreenByCamera(){
		CameraLerpEnable = true;
		iTween.MoveTo (this.gameObject,iTween.Hash("position",Camera_pos[0],"time",0.5f,"oncomplete","OnCompleteCamera"));
		iTween.RotateTo (this.gameObject,iTween.Hash("rotation",Camera_Rotation[0],"time",0.5f,"oncomplete","OnCompleteCamera"));
	}

	/// <summary>
	/// iTween finds this method by its name in the hashes, so renaming it breaks the callback.
	/// </summary>
	public void OnCompleteCamera(){
		CameraLerpEnable = false;
	}

	public void OnCompleteCamera2(){
		CameraLerpEnable = false;
	}
}
