/*
 * Once a random check passes, keeps scaling this object's x and y along a looping 10–11–10 curve.
 */
using UnityEngine;

public class woble : MonoBehaviour {

	AnimationCurve WobleCurve;

	bool StartAnimation;
	public float speed = 5f;

	// Use this for initialization
	void Start () {
		Keyframe[] keys = new Keyframe[3];
		keys [0] = new Keyframe (0, 10);
		keys [1] = new Keyframe (0.2f, 11);
		keys [2] = new Keyframe (0.4f, 10);
		WobleCurve = new AnimationCurve (keys);
		WobleCurve.postWrapMode = WrapMode.Loop;
		WobleCurve.preWrapMode = WrapMode.Loop;

	}
	
	// Update is called once per frame
	void Update () {
		// Range(0, 15) gives 0–14, and five of those are multiples of 3, so each frame starts the
		// wobble with a 1/3 chance; nothing ever stops it.
		if ((Random.Range (0, 15) % 3 == 0) && (StartAnimation == false))
		{
			StartAnimation = true;
		}
		if (StartAnimation) {
			// The curve repeats every 0.4 units, so at speed 5 one wobble takes 0.08 seconds.
			float tmp = WobleCurve.Evaluate (Time.time*speed);
			this.transform.localScale = new Vector3 (tmp,tmp, 1);
		}
	}

}
