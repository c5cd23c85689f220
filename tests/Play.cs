// Plays the example the way a player does: a session on its own data folder, commands in, printed lines out.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly string Data = Path.Combine (Path.GetTempPath (), "play-" + Guid.NewGuid ().ToString ("N"));
	readonly StringWriter log = new StringWriter ();
	Session session;

	public Play (params string[] options)
	{
		Engine.Out = log;
		Start (options);
	}

	/// <summary>Starts the program (again) on the same data folder, as a player reopening the game.</summary>
	public void Start (params string[] options)
	{
		session = Session.Start (new[] { "--data", Data, "--seed", "7" }.Concat (options).ToArray ());
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Do (params string[] lines)
	{
		int from = log.GetStringBuilder ().Length;
		foreach (string line in lines)
			session.Do (line);
		string said = log.ToString ().Substring (from);
		Assert.DoesNotContain ("Exception: ", said);
		return said;
	}

	/// <summary>Boots into the main menu and waits until it has opened.</summary>
	public Play Menu ()
	{
		Do ("wait 6");
		Assert.Equal ("Main", Application.loadedLevelName);
		return this;
	}

	public bool Done => session.Done;
	public string Log => log.ToString ();

	public static GameObject Find (string path) => GameObject.Find (path);
	public static T Get<T> (string path) where T : Component => GameObject.Find (path).GetComponent<T> ();
	public static T One<T> () where T : Component => Engine.Objects.Select (g => g.GetComponent<T> ()).First (c => c != null);

	public void Dispose ()
	{
		Engine.Out = Console.Out;
		try { Directory.Delete (Data, true); } catch (IOException) { }
	}
}
