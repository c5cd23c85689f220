// Boot, the menu's intro, the back key, the sound button; and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Clip names of whichever of the four SoundManager SFX sources are playing now, so a test can
	/// check an effect without knowing which source played it.
	/// </summary>
	static string[] SfxClips () => new[] { "SFX1", "SFX2", "SFX3", "SFX4" }
		.Select (n => Play.Get<AudioSource> ("SoundManager/" + n)).Where (a => a.isPlaying).Select (a => a.clip.name).ToArray ();

	[Fact]
	public void Boot_writes_the_load_progress_to_the_bar_and_opens_the_menu ()
	{
		using var p = new Play ();
		Material bar = Play.One<InitialLoading> ().LoadingObject.renderer.material;
		var seen = new List<float> ();
		// Samples the bar's _Path value after each 0.034 s wait until the level leaves Loading; 20
		// passes bound the loop if it never does.
		for (int i = 0; i < 20 && Application.loadedLevelName == "Loading"; i++) {
			p.Do ("wait 0.034");
			seen.Add (bar.GetFloat ("_Path"));
		}
		Assert.Equal ("Main", Application.loadedLevelName);
		// The list equals its own sorted copy only if the bar never moved back; equal neighbouring
		// samples still pass.
		Assert.Equal (seen.OrderBy (v => v), seen);
		Assert.True (seen.Last () >= 0.9f && seen.Last () <= 1f);
	}

	[Fact]
	public void Menu_intro_tracks_the_launch_shows_the_saved_peanuts_and_plays_entry_then_music ()
	{
		using var p = new Play ();
		PlayerPrefs.SetInt ("Peanuts", 4321);
		// At two seconds tracking has started but sign-in has not, while the entry sound plays and
		// the camera intro animator is still on.
		string early = p.Do ("wait 2");
		Assert.Contains ("[AppsFlyer] trackAppLaunch", early);
		Assert.Contains ("[Analytics] StartSDK", early);
		Assert.DoesNotContain ("Authenticate", early);
		Assert.Contains ("PlayerEntrySoundClip", SfxClips ());
		Assert.True (Play.Get<Animator> ("Main Camera").enabled);

		string later = p.Do ("wait 4", "show");
		Assert.Contains ("[Social] Authenticate -> true", later);
		Assert.Contains ("MenuGroup/MainMenu/PeanutCount: 4321", later);
		// Precision 1 compares the yaw rounded to one decimal place.
		Assert.Equal (298, Play.Find ("Player").transform.eulerAngles.y, 1);
		GameObject menu = Play.Find ("MenuGroup/MainMenu");
		Assert.Equal (menu.GetComponent<getPosition> ().DestinationPos, menu.transform.position);
		Assert.False (Play.Get<Animator> ("Main Camera").enabled);
		AudioSource music = Play.Get<AudioSource> ("SoundManager/BackGroundSound");
		Assert.Equal ("MenuBackgroudSoundClip", music.clip.name);
		Assert.True (music.isPlaying && music.loop);
	}

	[Fact]
	public void Back_closes_each_screen_then_asks_to_exit_and_No_or_Yes_answer ()
	{
		using var p = new Play ();
		p.Menu ().Do ("tap MenuGroup/MainMenu/Store_button", "wait 1");
		Assert.True (StoreScreen.StoreScreenEnable);
		p.Do ("back", "wait 1");
		Assert.False (StoreScreen.StoreScreenEnable);
		// With the store already closed, this second back has no screen left to close and opens
		// the exit box instead.
		string box = p.Do ("back", "wait 1", "show");
		Assert.Contains ("MenuGroup/ConfirmationBox/Line1: Are you sure to ", box);
		Assert.Contains ("MenuGroup/ConfirmationBox/Line2: want to exit game?", box);
		p.Do ("tap MenuGroup/ConfirmationBox/No", "wait 1");
		// No hides the box by scaling it to zero, and the session keeps running.
		Assert.Equal (Vector3.zero, Play.Find ("MenuGroup/ConfirmationBox").transform.localScale);
		Assert.False (p.Done);
		p.Do ("back", "wait 1", "tap MenuGroup/ConfirmationBox/Yes");
		Assert.True (p.Done);
	}

	[Fact]
	public void Sound_button_toggles_sound_and_the_choice_survives_a_restart ()
	{
		using var p = new Play ();
		p.Menu ().Do ("tap MenuGroup/MainMenu/Sound_button");
		Assert.Equal ("off", PlayerPrefs.GetString ("Sound"));
		Assert.False (Play.Get<AudioSource> ("SoundManager/BackGroundSound").isPlaying);
		// Start reopens the program on the same data folder, so every check after it reads the
		// choice back from the saved PlayerPrefs.
		p.Start ();
		p.Menu ();
		SoundController sound = Play.One<SoundController> ();
		Assert.Same (sound.soundSprites [1], Play.Get<SpriteRenderer> ("MenuGroup/MainMenu/Sound_button/sound").sprite);
		Assert.False (Play.Get<AudioSource> ("SoundManager/BackGroundSound").isPlaying);
		Assert.Empty (SfxClips ());
		p.Do ("tap MenuGroup/MainMenu/Sound_button");
		Assert.Equal ("on", PlayerPrefs.GetString ("Sound"));
		Assert.Same (sound.soundSprites [0], Play.Get<SpriteRenderer> ("MenuGroup/MainMenu/Sound_button/sound").sprite);
	}

	[Fact]
	public void Back_does_nothing_while_the_camera_intro_runs ()
	{
		using var p = new Play ();
		// A back one second in, while the camera intro still plays, must leave the back list at
		// one entry and the box unopened.
		p.Do ("wait 1", "back", "wait 1");
		Assert.Single (Menu_Manager.backButtonList);
		Assert.Equal (Vector3.zero, Play.Find ("MenuGroup/ConfirmationBox").transform.localScale);
	}

	[Fact]
	public void Achievements_are_dropped_before_sign_in_and_saved_after ()
	{
		using var p = new Play ();
		p.Do ("wait 2");
		// This unlock comes before the sign-in that is logged between two and six seconds, and the
		// next one comes after it; only the late key is stored, with value 1.
		GlobalManager.UnlockAchievement ("early", 100);
		p.Do ("wait 4");
		GlobalManager.UnlockAchievement ("late", 100);
		Assert.False (PlayerPrefs.HasKey ("early"));
		Assert.Equal (1, PlayerPrefs.GetInt ("late"));
		Assert.DoesNotContain ("early", p.Log);
	}

	[Fact]
	public void Only_one_GlobalManager_and_only_the_new_menus_listeners_survive_returning_to_the_menu ()
	{
		using var p = new Play ();
		p.Menu ();
		GlobalManager first = Play.One<GlobalManager> ();
		Application.LoadLevel ("Main");
		p.Do ("wait 1");
		// Reloading Main keeps one tagged GlobalManager and the first one alive; a destroyed Unity
		// Object converts to false, so every listener on the static events must belong to a live
		// object, and swipeAction must have exactly one.
		Assert.Single (GameObject.FindGameObjectsWithTag ("GlobalManager"));
		Assert.True (first);
		Assert.All (PeanutsManager.PeanutAction.GetInvocationList (), d => Assert.True ((Object)d.Target));
		Assert.True ((Object)Assert.Single (SwipeControlsCS.swipeAction.GetInvocationList ()).Target);
	}
}
