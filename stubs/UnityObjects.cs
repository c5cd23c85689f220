// Stand-in for Unity's object model: Object (fake null after Destroy), GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }
		internal virtual bool alive => !destroyed;
		public static implicit operator bool (Object o) => !ReferenceEquals (o, null) && o.alive;
		public static bool operator == (Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => o is Object ob ? this == ob : o == null && !this;
		public override int GetHashCode () => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this);
		public override string ToString () => name;
		public static void Destroy (Object o, float t = 0f) => Engine.Destroy (o, t);
		public static void DontDestroyOnLoad (Object o)
		{
			// Marking a child keeps its whole root here, unlike Unity, where DontDestroyOnLoad
			// works only on root objects.
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate (Object original) => Engine.Instantiate (original, null, null);
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate (original, position, rotation);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool selfActive = true, keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			transform.owner = this;
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value)
		{
			if (value == selfActive) return;
			bool was = activeInHierarchy;
			selfActive = value;
			if (was != activeInHierarchy) Engine.ActiveChanged (this, !was);
		}

		public T GetComponent<T> () where T : Component => (T)components.FirstOrDefault (c => c is T);
		public Component GetComponent (Type t) => components.FirstOrDefault (c => t.IsInstanceOfType (c));
		public T[] GetComponents<T> () where T : Component => components.OfType<T> ().ToArray ();
		/// <summary>
		/// Inactive objects are searched too in this stub, unlike Unity, whose default skips
		/// inactive children.
		/// </summary>
		public T GetComponentInChildren<T> () where T : Component
		{
			T c = GetComponent<T> ();
			foreach (Transform t in transform.children) {
				if (c != null) break;
				c = t.gameObject.GetComponentInChildren<T> ();
			}
			return c;
		}
		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));
		public Component AddComponent (Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (r.type) == null) AddComponent (r.type);
			Component c = (Component)Activator.CreateInstance (t, true);
			c.owner = this;
			components.Add (c);
			Engine.Added (c);
			return c;
		}
		public Renderer renderer => GetComponent<Renderer> ();
		public AudioSource audio => GetComponent<AudioSource> ();
		public Collider collider => GetComponent<Collider> ();
		public Camera camera => GetComponent<Camera> ();

		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour) Engine.Call (c, methodName, value, true);
		}

		public static GameObject Find (string path)
		{
			string[] parts = path.Trim ('/').Split ('/');
			foreach (GameObject g in Engine.objects) {
				if (!g.alive || g.name != parts [0] || !g.activeInHierarchy) continue;
				if (parts.Length == 1) return g;
				if (g.transform.parent != null) continue;
				Transform t = g.transform.Find (string.Join ("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where (g => g.alive && g.tag == tag && g.activeInHierarchy).ToArray ();
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal override bool alive => !destroyed && owner != null && !owner.destroyed;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Renderer renderer => owner.renderer;
		public AudioSource audio => owner.audio;
		public Collider collider => owner.collider;
		public Camera camera => owner.camera;
		public T GetComponent<T> () where T : Component => owner.GetComponent<T> ();
		public Component GetComponent (Type t) => owner.GetComponent (t);
		public T[] GetComponents<T> () where T : Component => owner.GetComponents<T> ();
		public T GetComponentInChildren<T> () where T : Component => owner.GetComponentInChildren<T> ();
		public void SendMessage (string methodName, object value = null) => owner.SendMessage (methodName, value);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition, localScale = Vector3.one;
		Vector3 localEuler;

		static float Wrap (float a) => Mathf.Repeat (a, 360f);
		static Vector3 Wrap (Vector3 e) => new Vector3 (Wrap (e.x), Wrap (e.y), Wrap (e.z));
		/// <summary>
		/// Only parent positions are added here, unlike Unity, which also applies the parent's
		/// rotation and scale.
		/// </summary>
		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public Vector3 localEulerAngles { get { return Wrap (localEuler); } set { localEuler = value; } }
		/// <summary>
		/// Parent and local angles are summed per axis here, unlike Unity, which composes them as
		/// rotations.
		/// </summary>
		public Vector3 eulerAngles {
			get { return Wrap (parentT == null ? localEuler : parentT.eulerAngles + localEuler); }
			set { localEuler = parentT == null ? value : value - parentT.eulerAngles; }
		}
		public Quaternion rotation { get { return Quaternion.Euler (eulerAngles); } set { eulerAngles = value.eulerAngles; } }
		/// <summary>
		/// These stay the world axes whatever the rotation, unlike Unity, where they turn with the
		/// transform.
		/// </summary>
		public Vector3 right => Vector3.right;
		public Vector3 up => Vector3.up;
		public Vector3 forward => Vector3.forward;
		public Transform root => parentT == null ? this : parentT.root;

		public Transform parent { get { return parentT; } set { SetParent (value); } }
		public void SetParent (Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position, euler = eulerAngles;
			parentT?.children.Remove (this);
			parentT = p;
			p?.children.Add (this);
			if (worldPositionStays) { position = pos; eulerAngles = euler; }
		}
		public int childCount => children.Count;
		public Transform GetChild (int i) => children [i];
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.alive && c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
		public void Translate (Vector3 v) => position += v;
		public void Translate (float x, float y, float z) => Translate (new Vector3 (x, y, z));
		public void Rotate (Vector3 e) => localEuler += e;
		public void Rotate (float x, float y, float z) => Rotate (new Vector3 (x, y, z));
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy) Engine.Call (m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) => Engine.StartCoroutine (this, routine, null);
		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			MethodInfo m = Engine.Method (GetType (), methodName);
			object[] args = m.GetParameters ().Length == 0 ? null : new[] { value };
			return Engine.StartCoroutine (this, (IEnumerator)m.Invoke (this, args), methodName);
		}
		public void StopCoroutine (string methodName) => Engine.routines.RemoveAll (r => r.owner == this && r.methodName == methodName);
		public void StopCoroutine (IEnumerator routine) => Engine.routines.RemoveAll (r => r.owner == this && r.root == routine);
		public void StopAllCoroutines () => Engine.routines.RemoveAll (r => r.owner == this);

		public void Invoke (string methodName, float time) => InvokeRepeating (methodName, time, -1);
		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add (new Engine.Invocation { owner = this, methodName = methodName, at = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke () => Engine.invokes.RemoveAll (i => i.owner == this);
		public void CancelInvoke (string methodName) => Engine.invokes.RemoveAll (i => i.owner == this && i.methodName == methodName);
		public bool IsInvoking (string methodName) => Engine.invokes.Any (i => i.owner == this && i.methodName == methodName);
		public static void print (object message) => Debug.Log (message);
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object waitFor;
		internal float waitUntil;
		internal int lastFrame;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent (Type type) { this.type = type; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
