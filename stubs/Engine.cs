// Stand-in for the Unity player loop: the host's handle on the engine (scenes, frames, input) and the lifecycle, coroutines, Invoke, messages and physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static TextWriter Out = Console.Out;
		public static bool Quit;
		public static List<GameObject> Objects => objects;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> routines = new List<Coroutine> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		internal static readonly List<WWW> downloads = new List<WWW> ();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static List<Component> building;
		static string pendingLevel;
		internal static AsyncOperation pendingAsync;
		static bool nextHeld;
		static KeyCode? nextKey;
		static GameObject downTarget, upTarget;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float at, rate;
		}

		public static void Reset ()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear (); routines.Clear (); invokes.Clear (); downloads.Clear (); behaviours.Clear ();
			scenes.Clear (); doomed.Clear ();
			building = null; pendingLevel = null; pendingAsync = null; Quit = false;
			Time.Reset ();
			Screen.width = 540; Screen.height = 960;
			Input.Reset ();
			nextHeld = false; nextKey = null; downTarget = upTarget = null;
			Application.loadedLevelName = "";
			PlayerPrefs.Load ();
			ServiceStandIns.Reset ();
		}

		public static void AddScene (string name, Action build) => scenes [name] = build;
		public static void LoadFirst (string name) => Load (name);

		internal static void RequestLoad (string name, AsyncOperation op)
		{
			if (!scenes.ContainsKey (name)) throw new ArgumentException ("Level '" + name + "' couldn't be loaded because it has not been added to the build settings");
			pendingLevel = name;
			pendingAsync = op;
		}

		static void Load (string name)
		{
			foreach (GameObject g in objects.ToArray ())
				if (g.alive && g.transform.parent == null && !g.keep) DestroyNow (g);
			Sweep ();
			Application.loadedLevelName = name;
			building = new List<Component> ();
			scenes [name] ();
			List<Component> built = building;
			building = null;
			Out.WriteLine ("[scene] " + name + " loaded");
			foreach (Component c in built) Awaken (c);
		}

		public static void PointerDown (Vector3 screen, GameObject target = null) { Input.position = screen; nextHeld = true; downTarget = target; }
		public static void PointerMove (Vector3 screen) => Input.position = screen;
		public static void PointerUp () => nextHeld = false;
		public static void Key (KeyCode k) => nextKey = k;

		public static void Run (float seconds)
		{
			// Runs 30 steps per simulated second, so 0.5 s gives 15 steps, and Quit stops early.
			// Unity's frame length varies instead.
			for (int i = Mathf.RoundToInt (seconds * 30); i > 0 && !Quit; i--) Step ();
		}

		public static void Step ()
		{
			if (downloads.Count > 0) {
				System.Threading.Tasks.Task.WaitAny (downloads.Select (d => d.task).ToArray (), 33);
				downloads.RemoveAll (d => d.task.IsCompleted);
			}
			Time.Advance ();
			Input.down = nextHeld && !Input.held;
			Input.up = !nextHeld && Input.held;
			Input.held = nextHeld;
			Input.key = nextKey;
			nextKey = null;

			foreach (MonoBehaviour b in Live ())
				if (!b.started) { b.started = true; if (Call (b, "Start") is IEnumerator e) StartCoroutine (b, e, null); }
			// OnMouseDown goes to the object given to PointerDown, with no raycast. Unity picks
			// the collider under the pointer.
			if (Input.down && downTarget) { Message (downTarget, "OnMouseDown", null); upTarget = downTarget; downTarget = null; }
			// OnMouseUpAsButton is sent with OnMouseUp on every release. Unity sends it only when
			// the release is over the collider that was pressed.
			if (Input.up && upTarget) { Message (upTarget, "OnMouseUp", null); Message (upTarget, "OnMouseUpAsButton", null); upTarget = null; }
			// FixedUpdate and physics run once per frame here, and not at all when timeScale is 0.
			// Unity runs FixedUpdate zero or more times per frame on a fixed timestep.
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour b in Live ()) if (b.started) Call (b, "FixedUpdate");
				Physics.Step ();
			}
			foreach (MonoBehaviour b in Live ()) if (b.started) Call (b, "Update");
			RunCoroutines ();
			RunInvokes ();
			foreach (MonoBehaviour b in Live ()) if (b.started) Call (b, "LateUpdate");
			// OnGUI runs once per frame with a single KeyDown or Repaint event. Unity calls it
			// several times a frame, once per event including Layout.
			Event.current = Input.key.HasValue ? new Event { type = EventType.KeyDown, keyCode = Input.key.Value } : new Event { type = EventType.Repaint };
			foreach (MonoBehaviour b in Live ()) if (b.started) Call (b, "OnGUI");

			foreach (var d in doomed.ToArray ())
				if (d.at <= Time.time) { doomed.Remove (d); DestroyNow (d.obj); }
			Sweep ();
			// Async progress rises by 0.3 per step while below 0.9, then the level loads and
			// progress becomes 1. In Unity, progress follows the real loading work.
			if (pendingAsync != null && pendingAsync.progress < 0.9f) pendingAsync.progress += 0.3f;
			else if (pendingLevel != null) {
				string level = pendingLevel;
				AsyncOperation op = pendingAsync;
				pendingLevel = null; pendingAsync = null;
				Load (level);
				if (op != null) { op.progress = 1; op.isDone = true; }
			}
		}

		static IEnumerable<MonoBehaviour> Live ()
		{
			foreach (MonoBehaviour b in behaviours.ToArray ())
				if (b.alive && b.awoken && b.enabled && b.gameObject.activeInHierarchy) yield return b;
		}

		static void Sweep ()
		{
			behaviours.RemoveAll (b => !b.alive);
			objects.RemoveAll (g => g.destroyed);
			routines.RemoveAll (r => !r.owner.alive);
			invokes.RemoveAll (i => !i.owner.alive);
		}

		internal static void Added (Component c)
		{
			if (c is MonoBehaviour m) behaviours.Add (m);
			if (building != null) building.Add (c);
			else Awaken (c);
		}

		static void Awaken (Component c)
		{
			if (!(c is MonoBehaviour m) || m.awoken || !m.alive || !m.gameObject.activeInHierarchy) return;
			m.awoken = true;
			Call (m, "Awake");
			if (m.enabled && m.alive && m.gameObject.activeInHierarchy) Call (m, "OnEnable");
		}

		internal static void ActiveChanged (GameObject g, bool active)
		{
			if (building != null) return;
			foreach (Component c in g.components.ToArray ()) {
				if (!(c is MonoBehaviour m)) continue;
				if (active) {
					if (!m.awoken) Awaken (m);
					else if (m.enabled) Call (m, "OnEnable");
				} else {
					if (m.awoken && m.enabled) Call (m, "OnDisable");
					routines.RemoveAll (r => r.owner == m);
				}
			}
			foreach (Transform t in g.transform.children.ToArray ())
				if (t.gameObject.selfActive) ActiveChanged (t.gameObject, active);
		}

		internal static MethodInfo Method (Type t, string name)
		{
			if (methods.TryGetValue ((t, name), out MethodInfo m)) return m;
			for (Type s = t; s != null && m == null; s = s.BaseType)
				m = s.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where (x => x.Name == name && x.GetParameters ().Length <= 1).OrderByDescending (x => x.GetParameters ().Length).FirstOrDefault ();
			return methods [(t, name)] = m;
		}

		internal static object Call (Component c, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = Method (c.GetType (), name);
			if (m == null || !c.alive) return null;
			ParameterInfo[] ps = m.GetParameters ();
			if (ps.Length == 1 && withArg && arg != null && !ps [0].ParameterType.IsInstanceOfType (arg))
				arg = Convert.ChangeType (arg, ps [0].ParameterType);
			try {
				return m.Invoke (c, ps.Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Report (e.InnerException);
				return null;
			}
		}

		/// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
		static void Report (Exception e) => Out.WriteLine ("Exception: " + e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace);

		/// <summary>As in Unity, an inactive or destroyed object gets no message.</summary>
		internal static void Message (GameObject g, string name, object arg)
		{
			if (!g || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray ())
				if (c is MonoBehaviour m && m.awoken) Call (m, name, arg, true);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator e, string name)
		{
			var r = new Coroutine { owner = owner, methodName = name, root = e };
			r.stack.Push (e);
			routines.Add (r);
			Advance (r);
			return r;
		}

		static void Advance (Coroutine r)
		{
			r.lastFrame = Time.frameCount;
			while (r.stack.Count > 0) {
				IEnumerator top = r.stack.Peek ();
				bool more;
				try { more = top.MoveNext (); } catch (Exception e) { Report (e); r.stack.Clear (); break; }
				if (!more) { r.stack.Pop (); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { r.stack.Push (nested); continue; }
				r.waitFor = y;
				if (y is WaitForSeconds w) r.waitUntil = Time.time + w.seconds;
				return;
			}
			r.done = true;
			routines.Remove (r);
		}

		static void RunCoroutines ()
		{
			foreach (Coroutine r in routines.ToArray ()) {
				if (r.done || r.lastFrame == Time.frameCount || !routines.Contains (r) || !r.owner.alive) continue;
				object w = r.waitFor;
				bool ready = w is WaitForSeconds ? Time.time >= r.waitUntil
					: w is AsyncOperation op ? op.isDone
					: w is Coroutine c ? c.done
					: w is WWW www ? www.isDone
					: true;
				if (ready) Advance (r);
			}
		}

		static void RunInvokes ()
		{
			foreach (Invocation i in invokes.ToArray ()) {
				if (!invokes.Contains (i) || !i.owner.alive || Time.time < i.at) continue;
				if (i.rate >= 0) i.at += Mathf.Max (i.rate, 0.0001f);
				else invokes.Remove (i);
				Call (i.owner, i.methodName);
			}
		}

		internal static void Destroy (Object o, float t)
		{
			if (!o) return;
			doomed.Add ((o, Time.time + t));
		}

		static void DestroyNow (Object o)
		{
			if (!o) return;
			if (o is GameObject g) {
				foreach (Transform t in g.transform.children.ToArray ()) DestroyNow (t.gameObject);
				bool active = g.activeInHierarchy;
				foreach (Component c in g.components.ToArray ()) Unhook (c, active);
				g.transform.parentT?.children.Remove (g.transform);
				g.destroyed = true;
			} else if (o is Component c) {
				Unhook (c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove (c);
			} else o.destroyed = true;
		}

		static void Unhook (Component c, bool active)
		{
			if (c is MonoBehaviour m && m.awoken) {
				if (active && m.enabled) Call (m, "OnDisable");
				Call (m, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static Object Instantiate (Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			var made = new List<Component> ();
			GameObject copy = Clone (src, null, map, made);
			copy.name = src.name + "(Clone)";
			if (pos.HasValue) copy.transform.position = pos.Value;
			if (rot.HasValue) copy.transform.eulerAngles = rot.Value.eulerAngles;
			foreach (Component c in made) Remap (c, map);
			foreach (Component c in made) Awaken (c);
			return map [original];
		}

		static GameObject Clone (GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			var g = new GameObject (src.name) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
			map [src] = g;
			Transform st = src.transform, t = g.transform;
			map [st] = t;
			t.localScale = st.localScale;
			t.localEulerAngles = st.localEulerAngles;
			t.SetParent (parent, false);
			t.localPosition = st.localPosition;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance (c.GetType (), true);
				n.owner = g;
				g.components.Add (n);
				if (n is MonoBehaviour m) behaviours.Add (m);
				map [c] = n;
				made.Add (n);
				Copy (c, n);
			}
			foreach (Transform child in st.children) Clone (child.gameObject, t, map, made);
			return g;
		}

		static IEnumerable<FieldInfo> Fields (Type t, bool all)
		{
			for (; t != typeof (Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all || f.IsPublic || f.IsDefined (typeof (SerializeField), false))
						if (!f.IsInitOnly && !f.IsDefined (typeof (NonSerializedAttribute), false)) yield return f;
		}

		static void Copy (Component from, Component to)
		{
			bool engineType = from.GetType ().Assembly == typeof (Engine).Assembly;
			foreach (FieldInfo f in Fields (from.GetType (), engineType)) {
				if (f.Name == "awoken" || f.Name == "started") continue;
				object v = f.GetValue (from);
				// Lists are copied one level deep and arrays are cloned, but a public field
				// holding a dictionary or a class instance is shared with the clone. Unity does
				// not carry a dictionary over, and gives a serializable class field its own copy.
				if (v is IList list && !(v is Array) && !f.FieldType.IsValueType) {
					var copy = (IList)Activator.CreateInstance (f.FieldType);
					foreach (object x in list) copy.Add (x);
					v = copy;
				} else if (v is Array a) v = a.Clone ();
				else if (v is Material mat && to is Renderer) v = new Material (mat);
				f.SetValue (to, v);
			}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		static void Remap (Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields (c.GetType (), true)) {
				object v = f.GetValue (c);
				if (v is Object o && map.TryGetValue (o, out Object n)) f.SetValue (c, n);
				else if (v is IList list && !(v is string))
					for (int i = 0; i < list.Count; i++)
						if (list [i] is Object e && map.TryGetValue (e, out Object ne)) list [i] = ne;
			}
		}
	}

	public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint, Layout }

	public class Event
	{
		public EventType type;
		public KeyCode keyCode;
		public static Event current = new Event { type = EventType.Repaint };
	}

	public enum KeyCode { None, Escape, Space, Return, Backspace, H, P, A, D, W, S, LeftArrow, RightArrow, UpArrow, DownArrow, Menu }
}
