/*
 * Fades a material from transparent to opaque white once the player comes within MaximumDistance;
 * WaterFallEffect sets it back to transparent and re-arms the trigger.
 */
using UnityEngine;

public class WaterFall_Shader : MonoBehaviour 
{

	public PatchesRandomizerCS patchCS;
	public InGameScriptCS gameCS;

	public Transform player;
	public Material currentMat;

	public float MaximumDistance;


	private Color currentColor;
	private Color TempColor;

	private float start_time;
	private bool StartAnim = false;

	// Use this for initialization

	void Start () 
	{
		WaterFallEffect();
	}
	
	// Update is called once per frame
	void Update () 
	{

		if( Vector3.Distance(player.position , transform.position) < MaximumDistance && !StartAnim)
		{
		


			StartAnim  = true;
			start_time = Time.time;
		}
		else if ( StartAnim )
		{

			// Lerp clamps t at 1, so the fade lasts 10 s: 5 s in, alpha is 0.5, and after 10 s it
			// stays white.
			currentColor = Color.Lerp(TempColor,new Color(1,1,1,1),(Time.time - start_time)/10.0f);
			currentMat.SetColor("_Color",currentColor);
		}

	}

	public void WaterFallEffect()
	{
		
		currentColor = new Color(1.0f,1.0f,1.0f,0.0f);
		currentMat.SetColor("_Color",new Color(1.0f,1.0f,1.0f,0.0f));
		TempColor  = currentMat.GetColor("_Color");
		StartAnim = false;

	}

}
