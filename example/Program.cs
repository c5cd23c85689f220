// Plays Unity's part: registers the scene builders, runs the frames and turns command lines into pointer, key and clock input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Start resets the game and loads the first scene. Do runs one command line. Done tells the
/// reading loop in Program to stop.
/// </summary>
public class Session
{
	bool quit;
	/// <summary>
	/// A snapshot of the game assembly's writable static fields. It is taken on the first
	/// FreshStatics call and reused by later sessions.
	/// </summary>
	static List<KeyValuePair<FieldInfo, object>> statics;

	/// <summary>
	/// Shallow-copies arrays, lists and dictionaries so the game changing a live collection leaves
	/// the snapshot intact. Elements are shared, not copied. Lists and dictionaries are rebuilt
	/// through their type's parameterless constructor. Any other value, null included, comes back
	/// as is.
	/// </summary>
	static object Copy (object v)
	{
		if (v is Array a)
			return a.Clone ();
		if (v is IList l) {
			IList n = (IList)Activator.CreateInstance (v.GetType ());
			foreach (object o in l)
				n.Add (o);
			return n;
		}
		if (v is IDictionary d) {
			IDictionary n = (IDictionary)Activator.CreateInstance (v.GetType ());
			foreach (DictionaryEntry e in d)
				n.Add (e.Key, e.Value);
			return n;
		}
		return v;
	}

	// Each session starts the game as a fresh process would: the scripts' static fields back at their initial values.
	static void FreshStatics ()
	{
		// Runs only on the first call. It scans the types in GlobalManager's assembly, skipping
		// open generic types and names beginning with '<', and records each declared static that
		// is neither const nor readonly.
		if (statics == null) {
			statics = new List<KeyValuePair<FieldInfo, object>> ();
			foreach (Type t in typeof (GlobalManager).Assembly.GetTypes ())
				if (!t.ContainsGenericParameters && !t.Name.StartsWith ("<"))
					foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly)
							statics.Add (new KeyValuePair<FieldInfo, object> (f, Copy (f.GetValue (null))));
		}
		// Each call writes back a new copy, so one session never shares a collection with the
		// snapshot or with an earlier session.
		foreach (var s in statics)
			s.Key.SetValue (null, Copy (s.Value));
	}

	public bool Done { get { return quit || Engine.Quit; } }

	public static Session Start (string[] args)
	{
		string data = "data";
		int seed = 0;
		bool offline = false, seeded = false;
		// Statics are restored first, then assetServer is cleared and the arguments parsed, so the
		// values set below are not overwritten.
		FreshStatics ();
		MainScene.assetServer = null;
		// Options that take a value read args[++i], so a missing last value throws. int.Parse
		// throws on a bad seed. An unknown word prints the usage line and parsing goes on.
		for (int i = 0; i < args.Length; i++)
			switch (args [i]) {
			case "--data": data = args [++i]; break;
			case "--assets": MainScene.assetServer = args [++i]; break;
			case "--offline": offline = true; break;
			case "--seed": seed = int.Parse (args [++i]); seeded = true; break;
			default: Console.Error.WriteLine ("usage: example [--data DIR] [--assets URL] [--offline] [--seed N]"); break;
			}
		Directory.CreateDirectory (data);
		Application.persistentDataPath = Path.GetFullPath (data);
		Engine.Reset ();
		// "--offline" gives NotReachable; without it, local-network reachability is reported.
		Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		if (seeded)
			UnityEngine.Random.seed = seed;
		Engine.AddScene ("Loading", LoadingScene.Build);
		Engine.AddScene ("Main", MainScene.Build);
		// t is copied on each pass because the lambda would otherwise capture the shared loop
		// variable and see its final value 3. Each scene is named by LevelScreen.levelNames[i].
		for (int i = 0; i < 3; i++) {
			LevelSelection.levelName t = (LevelSelection.levelName)i;
			Engine.AddScene (LevelScreen.levelNames [i], () => TrackScene.Build (t));
		}
		Engine.LoadFirst ("Loading");
		return new Session ();
	}

	public void Do (string line)
	{
		// Splits into at most two words: the command and the rest. A path with spaces therefore
		// stays whole, e.g. "where MenuGroup/Store/Back" gives ["where", "MenuGroup/Store/Back"].
		// A blank line returns before the echo.
		string[] w = line.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		string arg = w.Length > 1 ? w [1].Trim () : "";
		Engine.Out.WriteLine ("> " + line.Trim ());
		float f;
		switch (w [0]) {
		case "tap": Tap (arg); break;
		case "swipe": Swipe (arg); break;
		case "back": Engine.Key (KeyCode.Escape); Engine.Step (); break;
		case "wait":
			// Invariant culture, so "0.5" parses the same whatever the machine's locale.
			if (float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				Engine.Run (f);
			else
				Error ("wait needs seconds, not '" + arg + "'");
			break;
		case "show": Show (); break;
		case "where": Where (arg); break;
		case "quit": quit = true; break;
		default: Error ("unknown command '" + w [0] + "' (tap PATH, swipe left|right|up|down, back, wait SECONDS, show, where PATH, quit)"); break;
		}
	}

	static void Error (string s)
	{
		Engine.Out.WriteLine ("error: " + s);
	}

	/// <summary>
	/// GameObject.Find only returns active objects. The tap presses at the object's screen point
	/// for one frame, releases, then steps two more frames.
	/// </summary>
	void Tap (string path)
	{
		GameObject go = GameObject.Find (path);
		if (go == null) {
			Error ("no active object '" + path + "'");
			return;
		}
		Engine.PointerDown (ScreenPoint (go.transform.position), go);
		Engine.Step ();
		Engine.PointerUp ();
		Engine.Step ();
		Engine.Step ();
	}

	/// <summary>
	/// Among enabled, active cameras that see the point on screen and whose z is at or below the
	/// point's, the highest z wins. For example, a button on PauseMenu at z 5000 is seen by both
	/// HUDCamera at 4800 and Main Camera at -200, and HUDCamera wins. If no camera qualifies,
	/// Camera.main is used. z is zeroed in both cases.
	/// </summary>
	static Vector3 ScreenPoint (Vector3 p)
	{
		Camera best = null;
		Vector3 point = Vector3.zero;
		foreach (GameObject o in Engine.Objects) {
			Camera c = o.GetComponent<Camera> ();
			if (c == null || !c.enabled || !o.activeInHierarchy || p.z < o.transform.position.z)
				continue;
			Vector3 s = c.WorldToScreenPoint (p);
			if (s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height)
				continue;
			if (best == null || o.transform.position.z > best.transform.position.z) {
				best = c;
				point = s;
			}
		}
		if (best == null && Camera.main != null)
			point = Camera.main.WorldToScreenPoint (p);
		point.z = 0;
		return point;
	}

	/// <summary>
	/// Drags from the screen centre 300 pixels over six moves, one frame each. A left swipe passes
	/// centre x minus 50, 100, up to 300.
	/// </summary>
	void Swipe (string dir)
	{
		Vector3 d = dir == "left" ? new Vector3 (-300, 0, 0) : dir == "right" ? new Vector3 (300, 0, 0) : dir == "up" ? new Vector3 (0, 300, 0) : dir == "down" ? new Vector3 (0, -300, 0) : Vector3.zero;
		if (d == Vector3.zero) {
			Error ("swipe left|right|up|down, not '" + dir + "'");
			return;
		}
		Vector3 c = new Vector3 (Screen.width / 2f, Screen.height / 2f, 0);
		Engine.PointerDown (c);
		Engine.Step ();
		for (int i = 1; i <= 6; i++) {
			Engine.PointerMove (c + d * (i / 6f));
			Engine.Step ();
		}
		Engine.PointerUp ();
		Engine.Step ();
		Engine.Step ();
	}

	/// <summary>
	/// Slash-joined names from the root, the same form that "tap" and "where" take.
	/// </summary>
	static string PathOf (Transform t)
	{
		return t.parent == null ? t.name : PathOf (t.parent) + "/" + t.name;
	}

	/// <summary>
	/// False if any transform up to the root has a zero x or y scale, as ConfirmationBox does when
	/// built.
	/// </summary>
	static bool Scaled (Transform t)
	{
		for (; t != null; t = t.parent)
			if (t.localScale.x == 0 || t.localScale.y == 0)
				return false;
		return true;
	}

	/// <summary>
	/// Tries, in order: an enabled exSpriteFont, any TextMesh, any UI Text, then an enabled
	/// GUIText. Returns null when none is found.
	/// </summary>
	static string TextOf (GameObject go)
	{
		exSpriteFont f = go.GetComponent<exSpriteFont> ();
		if (f != null && f.enabled)
			return f.text;
		TextMesh m = go.GetComponent<TextMesh> ();
		if (m != null)
			return m.text;
		UnityEngine.UI.Text u = go.GetComponent<UnityEngine.UI.Text> ();
		if (u != null)
			return u.text;
		GUIText g = go.GetComponent<GUIText> ();
		return g != null && g.enabled ? g.text : null;
	}

	void Show ()
	{
		// Iterates a copy of the list. Prints only active, unhidden objects with non-empty text,
		// with newlines escaped so each stays on one line.
		foreach (GameObject go in Engine.Objects.ToArray ()) {
			string t = go.activeInHierarchy && Scaled (go.transform) ? TextOf (go) : null;
			if (!string.IsNullOrEmpty (t))
				Engine.Out.WriteLine (PathOf (go.transform) + ": " + t.Replace ("\n", "\\n"));
		}
	}

	static string V (Vector3 v)
	{
		// Up to two decimals with invariant culture, e.g. "(-500, 0, 0)".
		return string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
	}

	void Where (string path)
	{
		// The fallback matches full paths across all engine objects, so inactive objects that Find
		// misses can still be reported. "inactive (parent)" means the object itself is active but
		// an ancestor is not.
		GameObject go = GameObject.Find (path) ?? Engine.Objects.Find (o => o != null && PathOf (o.transform) == path);
		if (go == null)
			Error ("no object '" + path + "'");
		else
			Engine.Out.WriteLine (path + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (parent)" : "inactive") + ", position " + V (go.transform.position) + ", scale " + V (go.transform.localScale));
	}
}

static class Program
{
	static void Main (string[] args)
	{
		Session s = Session.Start (args);
		string line;
		// Reads until "quit", engine Quit, or end of input. An exception from one command is
		// printed and the loop goes on.
		while (!s.Done && (line = Console.ReadLine ()) != null)
			try {
				s.Do (line);
			} catch (Exception e) {
				Engine.Out.WriteLine ("exception: " + e);
			}
	}
}
