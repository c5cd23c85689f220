// Stand-in for the iTween tweening plug-in: move, rotate, scale, colour, fade and value tweens, linear, with SendMessage callbacks.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutBack, easeOutExpo }

	string kind;
	Hashtable args;
	Vector3 v0, v1;
	Color c0, c1;
	float f0, f1, duration, elapsed, last;
	bool local, realtime, running;

	public static Hashtable Hash (params object[] pairs)
	{
		Hashtable h = new Hashtable (pairs.Length / 2);
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			h [pairs [i]] = pairs [i + 1];
		return h;
	}

	public static void MoveTo (GameObject target, Vector3 position, float time) { MoveTo (target, Hash ("position", position, "time", time)); }
	public static void RotateTo (GameObject target, Vector3 rotation, float time) { RotateTo (target, Hash ("rotation", rotation, "time", time)); }
	public static void ScaleTo (GameObject target, Vector3 scale, float time) { ScaleTo (target, Hash ("scale", scale, "time", time)); }
	public static void ColorTo (GameObject target, Color color, float time) { ColorTo (target, Hash ("color", color, "time", time)); }
	public static void FadeTo (GameObject target, float alpha, float time) { FadeTo (target, Hash ("alpha", alpha, "time", time)); }
	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, "move", args); }
	public static void RotateTo (GameObject target, Hashtable args) { Launch (target, "rotate", args); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch (target, "scale", args); }
	public static void ColorTo (GameObject target, Hashtable args) { Launch (target, "color", args); }
	public static void FadeTo (GameObject target, Hashtable args) { Launch (target, "color", args); }
	public static void ValueTo (GameObject target, Hashtable args) { Launch (target, "value", args); }

	public static void Stop (GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween> ()) {
			t.running = false;
			Destroy (t);
		}
	}

	static void Launch (GameObject target, string kind, Hashtable args)
	{
		iTween tween = null;
		foreach (iTween t in target.GetComponents<iTween> ())
			if (t.running && t.kind == kind)
				tween = t;
		if (tween == null)
			tween = target.AddComponent<iTween> ();
		tween.Begin (kind, new Hashtable (args, StringComparer.OrdinalIgnoreCase));
	}

	void Begin (string kind, Hashtable h)
	{
		this.kind = kind;
		args = h;
		// Motion here is always linear and the easetype and delay arguments are never read, unlike
		// iTween, which eases (easeOutExpo by default) and honours delay.
		duration = Number ("time", 1);
		local = h ["islocal"] is bool && (bool)h ["islocal"];
		realtime = h ["ignoretimescale"] is bool && (bool)h ["ignoretimescale"];
		elapsed = 0;
		last = Time.realtimeSinceStartup;
		running = true;
		switch (kind) {
		case "move":
			v0 = local ? transform.localPosition : transform.position;
			v1 = (Vector3)h ["position"];
			break;
		case "rotate":
			v0 = local ? transform.localEulerAngles : transform.eulerAngles;
			v1 = (Vector3)h ["rotation"];
			v0 = new Vector3 (v1.x - Turn (v0.x, v1.x), v1.y - Turn (v0.y, v1.y), v1.z - Turn (v0.z, v1.z));
			break;
		case "scale":
			v0 = transform.localScale;
			v1 = (Vector3)h ["scale"];
			break;
		case "color":
			c0 = renderer != null ? renderer.material.color : Color.white;
			c1 = h ["color"] is Color ? (Color)h ["color"] : c0;
			if (h.ContainsKey ("alpha"))
				c1.a = Number ("alpha", 1);
			break;
		default:
			f0 = Number ("from", 0);
			f1 = Number ("to", 0);
			break;
		}
	}

	static float Turn (float from, float to)
	{
		float d = (to - from) % 360;
		return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
	}

	float Number (string key, float fallback)
	{
		return args [key] == null ? fallback : Convert.ToSingle (args [key]);
	}

	void Update ()
	{
		if (!running)
			return;
		float now = Time.realtimeSinceStartup;
		elapsed += realtime ? now - last : Time.deltaTime;
		last = now;
		bool done = elapsed >= duration;
		float t = done ? 1 : elapsed / duration;
		float value = done ? f1 : f0 + (f1 - f0) * t;
		Vector3 v = done ? v1 : Vector3.Lerp (v0, v1, t);
		switch (kind) {
		case "move":
			if (local)
				transform.localPosition = v;
			else
				transform.position = v;
			break;
		case "rotate":
			if (local)
				transform.localEulerAngles = v;
			else
				transform.eulerAngles = v;
			break;
		case "scale":
			transform.localScale = v;
			break;
		case "color":
			if (renderer != null)
				renderer.material.color = done ? c1 : Color.Lerp (c0, c1, t);
			break;
		}
		string update = args ["onupdate"] as string;
		if (update != null) {
			GameObject to = args ["onupdatetarget"] as GameObject ?? gameObject;
			if (kind == "value")
				to.SendMessage (update, value);
			else
				to.SendMessage (update);
		}
		if (!done)
			return;
		running = false;
		Destroy (this);
		string complete = args ["oncomplete"] as string;
		if (complete != null)
			(args ["oncompletetarget"] as GameObject ?? gameObject).SendMessage (complete);
	}
}
