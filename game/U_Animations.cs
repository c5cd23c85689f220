/*
 * Holds small animation helpers. getPosition only stores public position and time values.
 * Animations_Prefab pulses an object's scale along a looping curve on each axis at different
 * rates. Bouncy samples a looping curve every frame and exposes the sampled value.
 */
using UnityEngine;

public class getPosition : MonoBehaviour {

    public Vector3 OriginalPos, DestinationPos;

    private float screenWidthInPixels, screenHeightInPixels;
    public float time;

    
}

public class Animations_Prefab : MonoBehaviour {

    public static AnimationCurve sizeCurve, moveCurve, negMoveCurve, fadeCurve, negMoveCurve_ForBackBtn, fadeCurveContinuous,sizeCurve_ZoomInOutEffect;

    public AnimationCurve Curve;

    float y = 0.3f;
    float x = 0.1f;

    float xScale = 10;
    float yScale = 10;

    void Awake () {
        // Looping makes the curve repeat indefinitely as time grows past its last key.
        Curve.postWrapMode = WrapMode.Loop;
    }
	// Update is called once per frame
	void Update () {
        // Uses real time, so the pulse ignores Time.timeScale. The y axis advances three times
        // faster than x, and both results are multiplied by 10.
        gameObject.transform.localScale = new Vector2(xScale * Curve.Evaluate(Time.realtimeSinceStartup * x), yScale * Curve.Evaluate(Time.realtimeSinceStartup * y));
	}
}


public class Bouncy : MonoBehaviour {

    public AnimationCurve curveBounce;
    float CurveChangedValue;

	// Use this for initialization
	void Start () {
        curveBounce.postWrapMode = WrapMode.Loop;
	}
	
	// Update is called once per frame
	void Update () {
        // Uses scaled game time, so one curve unit takes 1.2 seconds and the motion stops while
        // the game is paused by a zero timeScale.
        CurveChangedValue = curveBounce.Evaluate(Time.time / 1.2f);
    }


    public float getCurvValue() {
        return CurveChangedValue;
    }
}
