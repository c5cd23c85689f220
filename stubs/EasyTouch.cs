// Stand-in for the EasyTouch gesture plug-in: turns the pointer into touch-down and swipe events.
using UnityEngine;

public class Gesture
{
	public Vector2 position;
	public Vector2 deltaPosition;
	public EasyTouch.SwipeType swipe;
}

public class EasyTouch : MonoBehaviour
{
	public enum SwipeType { None, Left, Right, Up, Down, Other }
	public delegate void GestureHandler (Gesture gesture);

	public static event GestureHandler On_TouchDown;
	public static event GestureHandler On_SwipeStart;
	public static event GestureHandler On_Swipe;
	public static event GestureHandler On_SwipeEnd;

	const float threshold = 5;

	Vector2 start, last;
	bool down, swiping;

	internal static void Reset ()
	{
		On_TouchDown = On_SwipeStart = On_Swipe = On_SwipeEnd = null;
	}

	/// <summary>
	/// Only the mouse pointer and left button are read here, as a single touch. The EasyTouch
	/// plug-in also reads real touches and several fingers.
	/// </summary>
	void Update ()
	{
		Vector2 p = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		if (Input.GetMouseButtonDown (0)) {
			down = true;
			swiping = false;
			start = last = p;
			Raise (On_TouchDown, p);
		} else if (down) {
			float dx = p.x - start.x, dy = p.y - start.y;
			if (!swiping && dx * dx + dy * dy > threshold * threshold) {
				swiping = true;
				Raise (On_SwipeStart, p);
			}
			if (swiping && (p.x != last.x || p.y != last.y))
				Raise (On_Swipe, p);
			last = p;
		}
		if (down && Input.GetMouseButtonUp (0)) {
			down = false;
			if (swiping)
				Raise (On_SwipeEnd, p);
		}
	}

	void Raise (GestureHandler handler, Vector2 p)
	{
		if (handler == null)
			return;
		Gesture g = new Gesture ();
		g.position = p;
		g.deltaPosition = new Vector2 (p.x - last.x, p.y - last.y);
		float dx = p.x - start.x, dy = p.y - start.y;
		if (dx == 0 && dy == 0)
			g.swipe = SwipeType.None;
		else if (Mathf.Abs (dx) > Mathf.Abs (dy))
			g.swipe = dx > 0 ? SwipeType.Right : SwipeType.Left;
		else
			g.swipe = dy > 0 ? SwipeType.Up : SwipeType.Down;
		handler (g);
	}
}
