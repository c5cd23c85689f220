// Stand-in for Unity's built-in components and assets: renderers, materials, sprites, audio, animator, particles, texts, cameras, box physics, curves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader> ();
		/// <summary>
		/// Any name gives a shader here, created and cached on first use, unlike Unity, which
		/// returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find (string name) => known.TryGetValue (name, out Shader s) ? s : known [name] = new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> ();
		public Shader shader;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Material (Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material (Material source) : this (source.shader)
		{
			floats = new Dictionary<string, float> (source.floats);
			colors = new Dictionary<string, Color> (source.colors);
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			name = source.name;
		}
		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }
		public void SetFloat (string n, float v) => floats [n] = v;
		public float GetFloat (string n) => floats.TryGetValue (n, out float v) ? v : 0;
		public void SetColor (string n, Color c) => colors [n] = c;
		public Color GetColor (string n) => colors.TryGetValue (n, out Color c) ? c : Color.white;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>
		/// The pivot is ignored in this stub, unlike Unity, which uses it to place the sprite
		/// around its transform.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared, own;
		public Material material {
			get { return own ??= shared != null ? new Material (shared) : new Material (Shader.Find ("Diffuse")); }
			set { own = value; }
		}
		public Material sharedMaterial { get { return own ?? shared; } set { shared = value; own = null; } }
		protected virtual Vector3 Size => Vector3.one;
		/// <summary>
		/// These bounds are a unit box scaled by localScale and centred on the position, ignoring
		/// rotation and mesh, unlike Unity, which measures the actual mesh or sprite.
		/// </summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.localScale, k = Size;
				return new Bounds (transform.position, new Vector3 (Mathf.Abs (s.x) * k.x, Mathf.Abs (s.y) * k.y, Mathf.Abs (s.z) * k.z));
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		protected override Vector3 Size => sprite == null ? Vector3.one : new Vector3 (sprite.texture.width / 100f, sprite.texture.height / 100f, 1);
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
			=> new AudioClip { name = name, length = lengthSamples / (float)frequency };
	}

	/// <summary>Plays in real (unscaled) time: isPlaying until the clip's length has run, unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		float startedAt, pausedAfter;
		bool playing;
		public bool isPlaying => playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);
		public void Play ()
		{
			if (clip == null) return;
			startedAt = Time.realtimeSinceStartup - (playing ? 0 : pausedAfter);
			pausedAfter = 0;
			playing = true;
		}
		public void Pause ()
		{
			if (isPlaying) pausedAfter = Time.realtimeSinceStartup - startedAt;
			playing = false;
		}
		public void Stop () { playing = false; pausedAfter = 0; }
	}

	public class Animator : Behaviour
	{
		internal readonly List<string> triggered = new List<string> ();
		internal readonly HashSet<string> pending = new HashSet<string> ();
		public void SetTrigger (string name) { triggered.Add (name); pending.Add (name); }
		public void ResetTrigger (string name) => pending.Remove (name);
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// New cameras are orthographic in this stub, unlike Unity, where a new camera starts as
		/// perspective.
		/// </summary>
		public bool orthographic = true;
		public bool isOrthoGraphic => orthographic;
		public static Camera main => Engine.objects.Where (g => g.alive && g.tag == "MainCamera" && g.activeInHierarchy)
			.Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled);
		float K => 2 * orthographicSize / Screen.height;
		/// <summary>
		/// This treats the camera as orthographic and unrotated whatever orthographic says, unlike
		/// Unity, which also handles perspective and rotation.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - Screen.width / 2f) * K, c.y + (p.y - Screen.height / 2f) * K, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 ((p.x - c.x) / K + Screen.width / 2f, (p.y - c.y) / K + Screen.height / 2f, p.z - c.z);
		}
		public Ray ScreenPointToRay (Vector3 p) => new Ray (ScreenToWorldPoint (new Vector3 (p.x, p.y, 0)), Vector3.forward);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider?.transform;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds => new Bounds (transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 s = transform.localScale;
				return new Bounds (transform.position + center, new Vector3 (Mathf.Abs (s.x) * size.x, Mathf.Abs (s.y) * size.y, Mathf.Abs (s.z) * size.z));
			}
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	/// <summary>Axis-aligned boxes: each step sends enter/stay/exit for every pair that starts, keeps or stops overlapping.</summary>
	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		static List<(Collider c, Bounds b)> Boxes () => Engine.objects.Where (g => g.alive && g.activeInHierarchy)
			.SelectMany (g => g.components.OfType<Collider> ()).Where (c => c.enabled).Select (c => (c, c.bounds)).ToList ();

		/// <summary>
		/// Messages go to any overlapping pair here, even when neither object has a Rigidbody,
		/// unlike Unity, which needs a Rigidbody on at least one side.
		/// </summary>
		internal static void Step ()
		{
			var boxes = Boxes ().OrderBy (x => x.b.min.x).ToList ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count && boxes [j].b.min.x <= boxes [i].b.max.x; j++) {
					Bounds a = boxes [i].b, b = boxes [j].b;
					if (boxes [i].c.gameObject == boxes [j].c.gameObject) continue;
					if (a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z) {
						Collider p = boxes [i].c, q = boxes [j].c;
						now.Add (p.GetHashCode () < q.GetHashCode () ? (p, q) : (q, p));
					}
				}
			var before = touching;
			touching = now;
			foreach (var pair in now) Send (pair, before.Contains (pair) ? "Stay" : "Enter");
			foreach (var pair in before)
				if (!now.Contains (pair) && pair.Item1 && pair.Item2) Send (pair, "Exit");
		}

		static void Send ((Collider a, Collider b) pair, string phase)
		{
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			// Trigger pairs get no Stay message in this stub, unlike Unity, which sends
			// OnTriggerStay.
			if (trigger && phase == "Stay") return;
			if (trigger) {
				Engine.Message (pair.a.gameObject, "OnTrigger" + phase, pair.b);
				Engine.Message (pair.b.gameObject, "OnTrigger" + phase, pair.a);
			} else {
				Engine.Message (pair.a.gameObject, "OnCollision" + phase, new Collision { collider = pair.b });
				Engine.Message (pair.b.gameObject, "OnCollision" + phase, new Collision { collider = pair.a });
			}
		}

		/// <summary>
		/// The ray is cast only along +z from its origin, ignoring its direction, unlike Unity.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity)
		{
			hit = new RaycastHit ();
			float best = distance;
			foreach (var (c, b) in Boxes ()) {
				Vector3 o = ray.origin;
				if (o.x < b.min.x || o.x > b.max.x || o.y < b.min.y || o.y > b.max.y || b.max.z < o.z) continue;
				float d = Mathf.Max (0, b.min.z - o.z);
				if (d <= best) { best = d; hit = new RaycastHit { collider = c, distance = d, point = new Vector3 (o.x, o.y, o.z + d) }; }
			}
			return hit.collider != null;
		}
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public struct Keyframe
	{
		public float time, value;
		public Keyframe (float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear between keys; Loop wraps time over the keys' span.</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public WrapMode postWrapMode, preWrapMode;
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys; }
		/// <summary>
		/// This interpolates linearly and handles only Loop wrapping, unlike Unity, which follows
		/// the keys' tangents and also supports PingPong.
		/// </summary>
		public float Evaluate (float t)
		{
			if (keys == null || keys.Length == 0) return 0;
			float first = keys [0].time, last = keys [keys.Length - 1].time, span = last - first;
			if (span > 0 && ((t > last && postWrapMode == WrapMode.Loop) || (t < first && preWrapMode == WrapMode.Loop)))
				t = first + Mathf.Repeat (t - first, span);
			if (t <= first) return keys [0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys [i].time) {
					Keyframe a = keys [i - 1], b = keys [i];
					return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
				}
			return keys [keys.Length - 1].value;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}
}
