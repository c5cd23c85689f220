// What the scene builders share: objects, texts, buttons, blank art and sound, the "SoundManager".
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Kit
{
	/// <summary>
	/// The position is set as localPosition after parenting, so x, y, z are relative to the parent.
	/// Without a parent they are world coordinates.
	/// </summary>
	public static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	public static exSpriteFont Text (string name, GameObject parent, float x, float y, string text = "")
	{
		// Texts sit at z -1, in front of siblings at z 0.
		exSpriteFont f = Obj (name, parent, x, y, -1).AddComponent<exSpriteFont> ();
		f.text = text;
		return f;
	}

	public static GameObject Button (string name, GameObject parent, float x, float y, float z = -1)
	{
		GameObject go = Obj (name, parent, x, y, z);
		// Every button gets the same 16 by 10 by 1 box, centred on its position.
		go.AddComponent<BoxCollider> ().size = new Vector3 (16, 10, 1);
		go.AddComponent<Button_Script> ();
		return go;
	}

	public static SpriteRenderer Art (string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool shown = true)
	{
		SpriteRenderer r = Obj (name, parent, x, y, z).AddComponent<SpriteRenderer> ();
		// With shown false the sprite is still assigned; only the renderer is disabled.
		r.sprite = Sprite ();
		r.enabled = shown;
		return r;
	}

	public static Sprite Sprite ()
	{
		// Each call makes a new 64 by 64 texture and a sprite with a centred pivot, so no two
		// callers share one.
		return UnityEngine.Sprite.Create (new Texture2D (64, 64), new Rect (0, 0, 64, 64), new Vector2 (0.5f, 0.5f));
	}

	public static Material Mat (string shader = "Unlit/Transparent")
	{
		return new Material (Shader.Find (shader));
	}

	public static Camera Cam (string name, float x, float y, float z, float size)
	{
		Camera c = Obj (name, null, x, y, z).AddComponent<Camera> ();
		c.orthographic = true;
		c.orthographicSize = size;
		return c;
	}

	public static List<T> L<T> (params T[] a)
	{
		// Copies the arguments into a new list. L<T>() with no arguments gives an empty list.
		return new List<T> (a);
	}

	// Every clip slot gets a one-second blank clip named after it, and the two sound sprites, as in every scene.
	public static SoundController Sound ()
	{
		GameObject go = Obj ("SoundManager");
		foreach (string n in new[] { "BackGroundSound", "SFX1", "SFX2", "SFX3", "SFX4" })
			Obj (n, go).AddComponent<AudioSource> ();
		SoundController s = go.AddComponent<SoundController> ();
		// 44100 samples at 44100 Hz make one second of mono. Each list field gets a one-clip list.
		foreach (FieldInfo f in typeof (SoundController).GetFields ())
			if (f.FieldType == typeof (AudioClip))
				f.SetValue (s, AudioClip.Create (f.Name, 44100, 1, 44100, false, false));
			else if (f.FieldType == typeof (List<AudioClip>))
				f.SetValue (s, L (AudioClip.Create (f.Name, 44100, 1, 44100, false, false)));
		s.soundSprites = new[] { Sprite (), Sprite () };
		return s;
	}
}
