// Stand-in for Unity's runtime services: Time, Input, Screen, Application, PlayerPrefs (saved to a text file), Debug, WWW, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public const float frame = 1f / 30f;
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime => deltaTime;
		public static float unscaledDeltaTime => frame;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Reset () { timeScale = 1; deltaTime = 0; time = 0; realtimeSinceStartup = 0; frameCount = 0; }
		internal static void Advance ()
		{
			frameCount++;
			// deltaTime here is a fixed 1/30 s times timeScale, unlike Unity, which measures each
			// frame's real duration.
			deltaTime = frame * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frame;
		}
	}

	public static class Input
	{
		internal static Vector3 position;
		internal static bool held, down, up;
		internal static KeyCode? key;
		internal static void Reset () { position = Vector3.zero; held = down = up = false; key = null; }
		public static Vector3 mousePosition => position;
		public static bool GetMouseButton (int button) => button == 0 && held;
		public static bool GetMouseButtonDown (int button) => button == 0 && down;
		public static bool GetMouseButtonUp (int button) => button == 0 && up;
		public static int touchCount => held ? 1 : 0;
		public static bool GetKeyDown (KeyCode k) => key == k;
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are settable fields with a fixed default in this stub, unlike Unity,
		/// where they are read-only and report the real screen.
		/// </summary>
		public static int width = 540, height = 960;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string dataPath = "";
		public static string persistentDataPath {
			get { return dataPath; }
			// persistentDataPath can be set here, which creates the folder and reloads PlayerPrefs
			// from it; in Unity it is read-only.
			set { dataPath = value; Directory.CreateDirectory (value); PlayerPrefs.Load (); }
		}
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel (string name) => Engine.RequestLoad (name, null);
		public static AsyncOperation LoadLevelAsync (string name)
		{
			var op = new AsyncOperation ();
			Engine.RequestLoad (name, op);
			return op;
		}
		public static void Quit ()
		{
			Engine.Out.WriteLine ("[app] Quit");
			Engine.Quit = true;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		static string File => Application.persistentDataPath == "" ? null : Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt");

		internal static void Load ()
		{
			values.Clear ();
			if (File == null || !System.IO.File.Exists (File)) return;
			foreach (string line in System.IO.File.ReadAllLines (File)) {
				string[] p = line.Split ('\t');
				if (p.Length < 3) continue;
				string v = Uri.UnescapeDataString (p [2]);
				values [Uri.UnescapeDataString (p [1])] = p [0] == "i" ? int.Parse (v) : (object)v;
			}
		}

		static void Set (string key, object value)
		{
			values [key] = value;
			// Every set is written to disk at once here, unlike Unity, which writes on Save or on
			// quit.
			Save ();
		}

		public static void Save ()
		{
			if (File == null) return;
			System.IO.File.WriteAllLines (File, values.Select (kv => (kv.Value is int ? "i" : "s") + "\t" + Uri.EscapeDataString (kv.Key) + "\t"
				+ Uri.EscapeDataString (Convert.ToString (kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}

		public static bool HasKey (string key) => values.ContainsKey (key);
		public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		public static string GetString (string key, string defaultValue = "") => values.TryGetValue (key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt (string key, int value) => Set (key, value);
		public static void SetString (string key, string value) => Set (key, value);
	}

	public static class Debug
	{
		public static void Log (object message) => Engine.Out.WriteLine (message);
		public static void LogWarning (object message) => Engine.Out.WriteLine ("Warning: " + message);
		public static void LogError (object message) => Engine.Out.WriteLine ("Error: " + message);
	}

	/// <summary>file:// is read from disk at once; http(s):// is fetched for real in the background.</summary>
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (20) };
		internal Task<byte[]> task;
		byte[] data;
		string failure;
		bool finished;
		AssetBundle bundle;
		public string url { get; }

		public WWW (string url)
		{
			this.url = url;
			if (url.StartsWith ("file://")) {
				try { data = System.IO.File.ReadAllBytes (url.Substring (7)); } catch (Exception e) { failure = e.Message; }
				finished = true;
			} else {
				try { task = client.GetByteArrayAsync (url); } catch (Exception e) { task = Task.FromException<byte[]> (e); }
				Engine.downloads.Add (this);
			}
		}

		public bool isDone {
			get {
				if (!finished && task.IsCompleted) {
					finished = true;
					if (task.IsCompletedSuccessfully) data = task.Result;
					else failure = task.Exception?.GetBaseException ().Message ?? "canceled";
				}
				return finished;
			}
		}
		/// <summary>
		/// progress jumps from 0 to 1 here, unlike Unity, which reports partial progress while
		/// downloading.
		/// </summary>
		public float progress => isDone ? 1 : 0;
		public string error => isDone ? failure : null;
		public byte[] bytes => isDone ? data : null;
		public string text => bytes == null ? "" : System.Text.Encoding.UTF8.GetString (bytes);
		public AssetBundle assetBundle => bundle ??= bytes == null ? null : new AssetBundle { data = bytes, name = url };
		public void Dispose () { }
	}

	public class AssetBundle : Object
	{
		internal byte[] data;
		public void Unload (bool unloadAllLoadedObjects) => destroyed = true;
	}
}
