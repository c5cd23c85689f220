/*
 * Shows a "Got N Peanuts..!!" banner that slides in and back out. FadeIn_FadeOut writes the text,
 * then runs a coroutine that moves the object to y 60, waits, and moves it back to y 150.
 */
using UnityEngine;
using System.Collections;

public class FontAnimationManager : MonoBehaviour
{

	/// <summary>
	/// Set in Start. The static FadeIn_Out coroutine can only work once an instance has started.
	/// </summary>
	public static GameObject current;
	// Use this for initialization
	void Start ()
	{
		current = gameObject;
	}
		
	
	public	static IEnumerator FadeIn_Out ()
	{
		iTween.MoveTo (current, iTween.Hash ("position", new Vector3 (5f, 60f, 5000f), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		// Each move takes 0.5 s, so the banner rests about 1 s before leaving.
		yield return new WaitForSeconds (1.5f);
		iTween.MoveTo (current, iTween.Hash ("position", new Vector3 (5f, 150f, 5000f), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
	}

	public void FadeIn_FadeOut (object s)
	{
		current.transform.GetChild (0).GetComponent<exSpriteFont> ().text = "Got " + s.ToString () + " Peanuts..!!";
		StartCoroutine (FadeIn_Out ());
	}
}
