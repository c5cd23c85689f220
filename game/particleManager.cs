/*
 * Spawns short-lived water effects and a one-off burst. generateWaterSplash(true) starts a
 * repeating spawn every 0.2 seconds and turns on the water-run sound; false cancels the spawn and
 * turns the sound off. boomSplashMethod enables the burst system's renderers, including its
 * children's, plays it, and stops it two seconds later from a coroutine.
 */
using UnityEngine;
using System.Collections;

public class particleManager : MonoBehaviour {
    public LevelSelection.levelName currentLevel;
	public GameObject waterSplash;
	public GameObject vibrate_Water;
	public GameObject Water_Drop;
	public Transform pos_WaterSplashParticle;
	
	/// <summary>
	/// Mirrors the last value passed to generateWaterSplash.
	/// </summary>
	internal bool activeParticle;
		
	GameObject water_Splash_Instance;
	GameObject vibrate_Water_Instance;
	GameObject water_Drop_Instance;
	
	public ParticleSystem boomSplash;
    /// <summary>
    /// water splash quick
    /// </summary>
	void InvokeWaterSplash() {

		water_Splash_Instance = Instantiate(waterSplash,new Vector3(pos_WaterSplashParticle.position.x+2, pos_WaterSplashParticle.position.y, pos_WaterSplashParticle.position.z), Quaternion.Euler(90,0,0)) as  GameObject;
		vibrate_Water_Instance = Instantiate(vibrate_Water,new Vector3(transform.position.x - 1.5f,transform.position.y-3, transform.position.z),Quaternion.Euler(90,0,0)) as GameObject;		
		water_Drop_Instance = Instantiate(Water_Drop,new Vector3(transform.position.x+20,transform.position.y-14, transform.position.z),Quaternion.Euler(270 , 0, 0)) as GameObject;	
		
		// A lifetime of 0.19 seconds is shorter than the 0.2-second spawn interval, so each set is
		// destroyed before the next one appears.
		Destroy(water_Splash_Instance,0.19f);
		Destroy(vibrate_Water_Instance,0.19f);
		Destroy(water_Drop_Instance,0.19f);
		
		// Clearing the fields leaves the scheduled Destroy calls in place.
		water_Splash_Instance = null;
		vibrate_Water_Instance = null;
		water_Drop_Instance = null;
		
	}
	public void generateWaterSplash(bool b) {
		if(b)
		{
			activeParticle = true;
			InvokeRepeating("InvokeWaterSplash" , 0.1f , 0.2f);
		}
		else 
		{
			activeParticle = false;
			// CancelInvoke with this method name stops every pending repetition started by earlier
			// calls.
			CancelInvoke("InvokeWaterSplash");
		}

        SoundController.Instance.WaterrunSoundPlay(b);
	}
    /// <summary>
    /// water exploding
    /// </summary>
	public void boomSplashMethod(bool b) {
		// Passing false does nothing here; the burst stops only through boomSplashOff.
		if(b){
			boomSplash.renderer.enabled = true;
			
			if(boomSplash.transform.childCount > 0){
				for(int i = 0; i < boomSplash.transform.childCount; i++){
					boomSplash.transform.GetChild(i).GetComponent<ParticleSystem>().renderer.enabled = true;
				}
			}
			boomSplash.Play();
			StartCoroutine(boomSplashOff());
		}
		
	}
	IEnumerator boomSplashOff() {
		yield return new WaitForSeconds(2.0f);
		// Only stops emission; the renderers enabled above stay enabled.
		boomSplash.Stop();
		
		
	}



}
