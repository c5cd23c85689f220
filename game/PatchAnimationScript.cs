/*
 * Periodically bends the curved world. A repeating Effect call picks X or Y at random and starts a
 * coroutine that tweens that bend out to its configured minimum or maximum, holds it, then tweens
 * it back to zero. Each tween step writes the value to the global curved-world controller and to
 * every listed obstacle material, so the two stay in step. Nothing starts while the game is
 * paused, over or not yet started.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PatchAnimationScript : MonoBehaviour  {

	public GameObject curve;
	
	public GameObject sliderX;
	public GameObject SliderY;
	
	private InGameScriptCS hInGameScriptCS = null;
	public float minX;
	public float maxX;
	
	public float minY;
	public float maxY;
	
	public List<Material>ObstacleMaterials;

	public BoxCollider FrontCollider;

	public Text b = null;
	
	void  Start ()
	{
		
		if(ObstacleMaterials.Count>0){
			foreach (Material m in ObstacleMaterials){
				m.SetFloat ("_V_CW_X_Bend_Size", 0);
				m.SetFloat ("_V_CW_Y_Bend_Size", 0);
			}
		}

		// Needs a scene object named Player carrying InGameScriptCS; Effect and the value
		// callbacks read game state from it.
		hInGameScriptCS = GameObject.Find("Player").GetComponent<InGameScriptCS>();

		if(sliderX!=null && SliderY!=null)
		{
			sliderX.SetActive(false);
			SliderY.SetActive(false);
		}
		
		if(curve!=null)
			curve.GetComponent<CurvedWorld_GlobalController>().bIsDisabled = false;

		// First Effect runs 5 seconds in, then every 20 seconds, matching ChangeX's full cycle: 5
		// seconds out, held until second 15, back by second 20.
		InvokeRepeating("Effect",5,20);

	}

	public void Effect(){

		if (hInGameScriptCS.isGamePaused () || hInGameScriptCS.IsGameOver () || !hInGameScriptCS.IsGameStarted ()) {
			return;
		}
		// Random.Range with int bounds excludes the upper bound, so this picks 0 or 1 with equal
		// odds; the coroutine argument likewise picks the minimum (0) or maximum (1) target.
		switch(Random.Range(0,2)) {
		case 0:
			StartCoroutine("ChangeX",Random.Range(0,2));
			break;
		case 1:
			StartCoroutine("ChangeY",Random.Range(0,2));
			break;
		default:
			StartCoroutine("ChangeX",Random.Range(0,2));
			break;
		}
	}
	
	IEnumerator StartEffect(){
		yield return new WaitForSeconds(5);

		if(sliderX!=null && SliderY!=null)
		{
			sliderX.SetActive(true);
			SliderY.SetActive(true);
		}

		curve.GetComponent<CurvedWorld_GlobalController>().bIsDisabled = false;
	}

	void OnValueChangeX(float X){
		// The early return needs both a stopped game and an obstacle collision; while the game
		// runs, or without a collision, the value is still applied.
		if (hInGameScriptCS.IsGameOver () || hInGameScriptCS.isGamePaused () || !hInGameScriptCS.IsGameStarted ()) {
			if(PlayerFrontColliderScriptCS.CollisionWithObstacle){
				return;
			}
		}
		if (curve == null) {
			return;		
		}
		curve.GetComponent<CurvedWorld_GlobalController>()._V_CW_X_Bend_Size_GLOBAL = X;
		if(ObstacleMaterials.Count>0){
			foreach (Material m in ObstacleMaterials){
				m.SetFloat ("_V_CW_X_Bend_Size", X);
			}
		}
	}


	void OnValueChangeY(float y){
		if (hInGameScriptCS.IsGameOver () || hInGameScriptCS.isGamePaused () || !hInGameScriptCS.IsGameStarted ()) {
			if(PlayerFrontColliderScriptCS.CollisionWithObstacle){
				return;
			}
		}
		if (curve == null) {
			return;		
		}
		curve.GetComponent<CurvedWorld_GlobalController> ()._V_CW_Y_Bend_Size_GLOBAL = y;

		if(ObstacleMaterials.Count>0){
			foreach (Material m in ObstacleMaterials){
				m.SetFloat ("_V_CW_Y_Bend_Size", y);
			}
		}
	}

	private IEnumerator ChangeY (int index)
	{
		if (curve == null) {
			yield break;			
		}


		if (index == 0) {
			// iTween calls OnValueChangeY on this object each frame with the interpolated value;
			// from is read at launch, so the return tween below starts from wherever the bend
			// actually is.
			iTween.ValueTo (curve, iTween.Hash ("name", "test", "from", curve.GetComponent<CurvedWorld_GlobalController> ()._V_CW_Y_Bend_Size_GLOBAL, "to", minY, "time", 5, "OnUpdate", "OnValueChangeY", "OnUpdateTarget", gameObject));
			
			// The wait starts as soon as the tween is launched, so the 5-second tween leaves 5
			// seconds at full bend before the return to 0.
			yield return new WaitForSeconds (10);
			
			iTween.ValueTo (curve, iTween.Hash ("name", "test", "from", curve.GetComponent<CurvedWorld_GlobalController> ()._V_CW_Y_Bend_Size_GLOBAL, "to", 0, "time", 5, "OnUpdate", "OnValueChangeY", "OnUpdateTarget", gameObject));
		} else {
			iTween.ValueTo (curve, iTween.Hash ("name", "test", "from", curve.GetComponent<CurvedWorld_GlobalController> ()._V_CW_Y_Bend_Size_GLOBAL, "to", maxY, "time", 5, "OnUpdate", "OnValueChangeY", "OnUpdateTarget", gameObject));
			
			yield return new WaitForSeconds (10);
			
			iTween.ValueTo (curve, iTween.Hash ("name", "test", "from", curve.GetComponent<CurvedWorld_GlobalController> ()._V_CW_Y_Bend_Size_GLOBAL, "to", 0, "time", 5, "OnUpdate", "OnValueChangeY", "OnUpdateTarget", gameObject));
		}
	}

	private IEnumerator ChangeX(int index)
	{
		if(curve==null)
			yield break;
		if(index == 0)
		{
			iTween.ValueTo(curve,iTween.Hash("name","test","from",curve.GetComponent<CurvedWorld_GlobalController>()._V_CW_X_Bend_Size_GLOBAL,"to",minX,"time",5,"OnUpdate","OnValueChangeX","OnUpdateTarget",gameObject));
			
			yield return new WaitForSeconds(15);
			
			iTween.ValueTo(curve,iTween.Hash("name","test","from",curve.GetComponent<CurvedWorld_GlobalController>()._V_CW_X_Bend_Size_GLOBAL,"to",0,"time",5,"OnUpdate","OnValueChangeX","OnUpdateTarget",gameObject));
		}
		else
		{
			iTween.ValueTo(curve,iTween.Hash("name","test","from",curve.GetComponent<CurvedWorld_GlobalController>()._V_CW_X_Bend_Size_GLOBAL,"to",maxX,"time",5,"OnUpdate","OnValueChangeX","OnUpdateTarget",gameObject));
			
			yield return new WaitForSeconds(15);
			
			iTween.ValueTo(curve,iTween.Hash("name","test","from",curve.GetComponent<CurvedWorld_GlobalController>()._V_CW_X_Bend_Size_GLOBAL,"to",0,"time",5,"OnUpdate","OnValueChangeX","OnUpdateTarget",gameObject));
		}
	}

	public void stopPatchAnimation ()
	{
		if (curve != null) {
						// Stops the iTween tweens running on the curve object, so the bend stays
						// at its current value instead of finishing.
						iTween.Stop (curve);		
						
				}

		// StopCoroutine by string works here because Effect started these coroutines by name.
		StopCoroutine ("ChangeX");
		StopCoroutine ("ChangeY");
		CancelInvoke ("Effect");
	}
}
