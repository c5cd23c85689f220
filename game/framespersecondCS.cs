/*
 * Averages the per-frame rate (1 divided by the unscaled frame time) over each half-second window.
 * It writes the rounded result to the GUIText on the same object, then resets the window.
 */
using UnityEngine;

public class framespersecondCS : MonoBehaviour 
{
	private float updateInterval = 0.5F;
		
	private float accum   = 0;
	private int   frames  = 0;

	private float timeleft; // Left time for current interval
	private float FPS;
	private GUIText FPS_Text_Ref;	
	void Start()
	{    
		timeleft = updateInterval;
		FPS_Text_Ref = (GUIText)GetComponent(typeof(GUIText));
	}
	void Update()
	{
		timeleft -= Time.unscaledDeltaTime;
		// Accumulates per-frame rates instead of counting frames, so the shown value is a mean of
		// instantaneous rates.
		accum += 1f / Time.unscaledDeltaTime;
		++frames;
		if (timeleft <= 0f) {
			FPS = accum / frames;
			FPS_Text_Ref.text = FPS.ToString ("F0") + " FPS";
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
