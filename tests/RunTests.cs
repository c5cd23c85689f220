// A run on the track scenes, reached from the menu's Play; and the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	/// <summary>
	/// Each of these looks its object up again on every use, so after a track reload it returns
	/// what Play.One or Play.Find yields then, not a reference kept from the old scene.
	/// </summary>
	static InGameScriptCS Game => Play.One<InGameScriptCS> ();
	static ControllerScriptCS Runner => Play.One<ControllerScriptCS> ();
	static PowerupsMainControllerCS Powerups => Play.One<PowerupsMainControllerCS> ();
	static Transform Player => Play.Find ("Player").transform;

	/// <summary>From the menu's Play to a started run on track 1, 2 or 3 (2 and 3 unlocked and cached).</summary>
	static Play Run (int track = 1, params (string key, int value)[] prefs)
	{
		// Prefs are set after the session has started on its own data folder but before the menu
		// opens, so the boot and the menu read them.
		var p = new Play ();
		foreach (var kv in prefs)
			PlayerPrefs.SetInt (kv.key, kv.value);
		// For track 2 the key is "Track2 Name" and the file is levelNames[1] plus ".unity3d" in
		// the data folder; the stub AssetBundle accepts even this one-byte file.
		if (track > 1) {
			PlayerPrefs.SetInt ("Track" + track + " Name", 0);
			File.WriteAllBytes (Path.Combine (p.Data, LevelScreen.levelNames [track - 1] + ".unity3d"), new byte[] { 1 });
		}
		p.Menu ().Do ("tap MenuGroup/MainMenu/Play_button", "wait 2");
		// Swipes down until LevelSelectionManager.level equals the wanted track, waiting 1.5 s
		// after each, at most six times.
		for (int i = 0; i < 6 && (int)LevelSelectionManager.level != track; i++)
			p.Do ("swipe down", "wait 1.5");
		p.Do ("tap MenuGroup/LevelScreen/Play", "wait 0.5");
		Assert.Equal (LevelScreen.levelNames [track - 1], Application.loadedLevelName);
		// Polls every 0.2 s, up to 40 times (8 s), until InGameScriptCS.backEventActive is true;
		// the assertion after it still checks that the run really started.
		for (int i = 0; i < 40 && !InGameScriptCS.backEventActive; i++)
			p.Do ("wait 0.2");
		Assert.True (Game.IsGameStarted ());
		return p;
	}

	/// <summary>A copy of one of the scene's templates, `ahead` of the player in a lane.</summary>
	static GameObject Put (string template, float ahead, int lane = 0)
	{
		// Only an object with that name whose parent is named Templates is copied, so earlier
		// copies in the track are skipped; First throws if no such template exists.
		GameObject t = Engine.Objects.First (g => g.name == template && g.transform.parent != null && g.transform.parent.name == "Templates");
		GameObject g = (GameObject)Object.Instantiate (t);
		// The copy is switched on even if its template is inactive, then set ahead of the player
		// on x, at the template's own height, and at the z of the given lane, where 0 is the
		// middle and -1 and 1 are the sides.
		g.SetActive (true);
		g.transform.position = new Vector3 (Player.position.x + ahead, t.transform.position.y, Runner.getLaneZ (lane));
		return g;
	}

	/// <summary>
	/// Collecting the rubber-wire power-up lets the runner through obstacles and gaps, as the
	/// shield test checks, so the longer tests renew it to keep random track content from ending
	/// the run.
	/// </summary>
	static void Shield () => Powerups.collectedPowerup ((int)PowerupsMainControllerCS.PowerUps.Wire_Into_RubberWire);

	static string[] Sfx () => new[] { "SFX1", "SFX2", "SFX3", "SFX4" }
		.Select (n => Play.Get<AudioSource> ("SoundManager/" + n)).Where (a => a.isPlaying).Select (a => a.clip.name).ToArray ();

	[Fact]
	public void A_run_starts_after_the_delay_with_the_HUD_laid_out_for_the_screen ()
	{
		using var p = new Play ();
		// 1080 by 2160 is an aspect of 2.0, set before the menu loads and measured against the
		// 1.77 used in the shift below.
		Screen.width = 1080;
		Screen.height = 2160;
		p.Menu ().Do ("tap MenuGroup/MainMenu/Play_button", "wait 2", "tap MenuGroup/LevelScreen/Play", "wait 0.5");
		// Half a second after Play the run has not started, the loading screen is up and the HUD
		// group sits at y 1000, out of view.
		Assert.False (Game.IsGameStarted ());
		Assert.True (Play.Find ("Main Camera/LoadingScreen"));
		Assert.Equal (1000, Play.Find ("HUDMainGroup/HUDGroup").transform.position.y);
		p.Do ("wait 2.5");
		Assert.True (Game.IsGameStarted ());
		Assert.False (Play.Find ("Main Camera/LoadingScreen"));
		Assert.False (Play.Get<Animator> ("Main Camera").enabled);
		Assert.Equal (0, Play.Find ("HUDMainGroup/HUDGroup").transform.position.y);
		// Worked numbers: 2160 / 1080 = 2, minus 1.77 is 0.23, times 43 is 9.89, so the pause
		// button is expected at x 64.89 and the score group at -54.89, compared to two decimals.
		float shift = 43f * (2160f / 1080f - 1.77f);
		Assert.Equal (55 + shift, Play.Find ("HUDMainGroup/HUDGroup/HUDPause").transform.localPosition.x, 2);
		Assert.Equal (-45 - shift, Play.Find ("HUDMainGroup/HUDGroup/HUDScoreGroup").transform.localPosition.x, 2);
	}

	[Fact]
	public void Running_grows_the_distance_score_and_run_time_shown_on_the_HUD ()
	{
		using var p = Run ();
		float x = Player.position.x, t = ControllerScriptCS.gameTimeplay;
		int score = Game.getLevelScore ();
		string hud = p.Do ("wait 1", "show");
		// One second moves the runner 200 units on x (precision 0 compares whole units), the
		// distance score grows by 19 to 21, and the run clock by one second.
		Assert.Equal (x + 200, Player.position.x, 0);
		Assert.InRange (Game.getLevelScore () - score, 19, 21);
		Assert.Equal (t + 1, ControllerScriptCS.gameTimeplay, 1);
		Assert.Contains ("HUDMainGroup/HUDGroup/HUDScoreGroup/ScoreText: " + Game.getLevelScore (), hud);
		Assert.Contains ("HUDMainGroup/HUDGroup/HUDCurrencyGroup/PeanutsText: " + Powerups.getCurrencyUnits (), hud);
	}

	[Fact]
	public void Swipes_change_lane_within_the_three_lanes_jump_and_duck_each_with_its_sound ()
	{
		using var p = Run ();
		// The shield keeps the run alive while lanes, jumps and ducks are tested.
		Shield ();
		// A left swipe from the middle goes to -1 and a second one stays there; three rights from
		// -1 stop at 1, and after 0.3 s the runner's z matches that lane's z to one decimal.
		p.Do ("wait 0.5", "swipe left");
		Assert.Equal (-1, Runner.iLanePosition);
		Assert.Contains ("PopInSoundClip", Sfx ());
		p.Do ("swipe left", "wait 0.3");
		Assert.Equal (-1, Runner.iLanePosition);
		Assert.Equal (Runner.getLaneZ (-1), Player.position.z, 1);
		p.Do ("swipe right", "swipe right", "swipe right", "wait 0.3");
		Assert.Equal (1, Runner.iLanePosition);
		Assert.Equal (Runner.getLaneZ (1), Player.position.z, 1);

		// The one-second waits let each move settle before the next: a jump lifts the runner above
		// y 10, and a duck shrinks the front collider so that its y scale times 20 is 10, that is
		// a scale of 0.5.
		p.Do ("wait 1", "swipe up");
		Assert.True (Player.position.y > 10);
		Assert.Contains ("playerJumpSoundClip", Sfx ());
		p.Do ("wait 1", "swipe down");
		Assert.True (Runner.isDucking ());
		Assert.Contains ("playerDuckSoundClip", Sfx ());
		Assert.Equal (10, Play.Find ("PlayerFrontCollider").transform.localScale.y * 20, 1);
	}

	[Fact]
	public void No_swipe_counts_while_falling ()
	{
		// On track 2 a gap 30 ahead has the runner falling within 0.3 s; a left swipe then leaves
		// it in the middle lane, and two seconds later the run is over with the runner below y
		// -50.
		using var p = Run (2);
		Put ("Gap", 30);
		p.Do ("wait 0.3");
		Assert.True (ControllerScriptCS.fallD);
		p.Do ("swipe left");
		Assert.Equal (0, Runner.iLanePosition);
		p.Do ("wait 2");
		Assert.True (Game.IsGameOver ());
		Assert.True (Player.position.y < -50);
	}

	[Fact]
	public void An_obstacle_ends_the_run_with_the_game_over_menu ()
	{
		using var p = Run ();
		// A bar 40 ahead is reached within a second: the run ends, the front collider reports the
		// obstacle, the game-over menu moves to z 5000, and the runner's x stops changing.
		Put ("Bar", 40);
		p.Do ("wait 1");
		Assert.True (Game.IsGameOver ());
		Assert.True (PlayerFrontColliderScriptCS.CollisionWithObstacle);
		Assert.Equal (new Vector3 (0, 0, 5000), Play.Find ("MenuGroup/GameOver").transform.position);
		float x = Player.position.x;
		p.Do ("wait 1");
		Assert.Equal (x, Player.position.x);
	}

	[Fact]
	public void The_shield_lets_the_runner_through_obstacles_and_gaps_that_drop_it_without ()
	{
		using var p = Run ();
		// With the shield on, a bar at 40 and a gap at 120 are both passed in 1.5 s and the shield
		// mesh shows; once the power-up is switched off, a new gap 40 ahead drops the runner and
		// ends the run.
		Shield ();
		Put ("Bar", 40);
		Put ("Gap", 120);
		p.Do ("wait 1.5");
		Assert.False (Game.IsGameOver ());
		Assert.True (Play.Get<MeshRenderer> ("Player/Shield").enabled);
		Powerups.deactivatePowerup ((int)PowerupsMainControllerCS.PowerUps.Wire_Into_RubberWire);
		Put ("Gap", 40);
		p.Do ("wait 2");
		Assert.True (Game.IsGameOver ());
		Assert.True (Player.position.y < -50);
	}

	[Fact]
	public void Ducking_breaks_a_crate_that_stops_a_standing_runner ()
	{
		using var p = Run ();
		// A duck right away breaks the crate 50 ahead, so the destroyed crate converts to false
		// and its sound plays; 0.6 s later a crate 40 ahead ends the run.
		GameObject crate = Put ("Crate", 50);
		p.Do ("swipe down", "wait 0.3");
		Assert.False (crate);
		Assert.False (Game.IsGameOver ());
		Assert.Contains ("crateBreakSoundClip", Sfx ());
		p.Do ("wait 0.6");
		Put ("Crate", 40);
		p.Do ("wait 1");
		Assert.True (Game.IsGameOver ());
	}

	[Fact]
	public void Boots_carry_the_runner_over_electric_wires_but_not_other_obstacles ()
	{
		using var p = Run ();
		// Rubber shoes appear on the player mesh and carry the runner over an electric wire, but a
		// bar 40 ahead still ends the run.
		Powerups.collectedPowerup ((int)PowerupsMainControllerCS.PowerUps.Rubber_Shoes);
		Put ("ElectricWire", 40);
		p.Do ("wait 0.5");
		Assert.False (Game.IsGameOver ());
		Assert.True (Play.Find ("Player/PlayerRotation/PlayerMesh/Shoes"));
		Put ("Bar", 40);
		p.Do ("wait 0.5");
		Assert.True (Game.IsGameOver ());
	}

	[Fact]
	public void On_the_highway_a_car_drives_at_the_runner_and_the_next_run_gets_one_again ()
	{
		using var p = Run (3);
		// The second pass runs after a restart, so a moving car must appear again on the new run.
		for (int run = 0; run < 2; run++) {
			GameObject car = null;
			// Polls in half-second steps, renewing the shield each time, up to 40 times (20 s) for
			// an object tagged MoveCar.
			for (int i = 0; i < 40 && car == null; i++) {
				Shield ();
				p.Do ("wait 0.5");
				car = GameObject.FindGameObjectsWithTag ("MoveCar").FirstOrDefault ();
			}
			Assert.NotNull (car);
			float x = car.transform.position.x;
			// A car copied 2500 ahead and initialised by hand must keep its place, while the
			// tagged car's x falls toward the runner, whose x grows as it runs.
			GameObject idle = Put ("Car", 2500);
			idle.GetComponent<ObstacleScriptCS> ().InitObstacle ();
			Vector3 parked = idle.transform.position;
			p.Do ("wait 2.5");
			Assert.True (car.transform.position.x < x);
			Assert.Equal (parked, idle.transform.position);
			float dz = car.transform.position.z - Player.position.z;
			// The runner changes lane by the sign of dz, with a band of 1 either way in which it
			// stays put, and the shield is renewed while the car is still ahead on x.
			p.Do (dz > 1 ? "swipe left" : dz < -1 ? "swipe right" : "wait 0");
			for (int i = 0; i < 40 && car.transform.position.x > Player.position.x; i++) {
				Shield ();
				p.Do ("wait 0.25");
			}
			// Once the car is at or behind the runner's x it must not move for a second; the run
			// is then restarted through the game-over handler directly.
			x = car.transform.position.x;
			p.Do ("wait 1");
			Assert.Equal (x, car.transform.position.x);
			Game.procesClicksDeathMenu (MenuScriptCS.GameOverMenuEvents.Restart);
			p.Do ("wait 3");
		}
	}

	[Fact]
	public void Electricians_turn_to_look_at_the_runner_and_strike_when_the_wire_power_up_switches ()
	{
		using var p = Run ();
		Shield ();
		// The electrician is put at the player's x and parented to the current patch; the loop
		// waits up to 6 s for a trigger ending in ViewTrigger.
		GameObject man = Put ("Electrician", 0);
		man.transform.parent = Play.One<PatchesRandomizerCS> ().getCurrentPatch ().transform;
		Animator anim = man.GetComponent<Animator> ();
		for (int i = 0; i < 30 && !anim.triggered.Any (t => t.EndsWith ("ViewTrigger")); i++)
			p.Do ("wait 0.2");
		Assert.InRange (Vector3.Distance (man.transform.position, Player.position), 0, 150);
		Assert.DoesNotContain (anim.triggered, t => t.EndsWith ("Hit"));
		// Switching the shield power-up off must fire a Hit trigger at once, with no wait before
		// the check.
		Powerups.deactivatePowerup ((int)PowerupsMainControllerCS.PowerUps.Wire_Into_RubberWire);
		Assert.Contains (anim.triggered, t => t.EndsWith ("Hit"));
	}

	[Fact]
	public void Pick_ups_count_a_peanut_one_or_two_with_2x_and_a_gift_50_to_99_with_its_banner ()
	{
		using var p = Run ();
		// One peanut adds 1; with 2x collected a second peanut adds 2, for a total of 3.
		GameObject peanut = Put ("Peanut", 30);
		p.Do ("wait 0.3");
		Assert.False (peanut.activeSelf);
		Assert.Equal (1, Powerups.getCurrencyUnits ());
		Powerups.collectedPowerup ((int)PowerupsMainControllerCS.PowerUps.Two_x);
		Put ("Peanut", 30);
		p.Do ("wait 0.3");
		Assert.Equal (3, Powerups.getCurrencyUnits ());
		Put ("Gift", 8);
		string shown = p.Do ("wait 0.15", "show");
		// The gift is the total minus the 3 from the peanuts, and it must be between 50 and 99 and
		// match the banner text.
		int gift = Powerups.getCurrencyUnits () - 3;
		Assert.InRange (gift, 50, 99);
		Assert.Contains ("HUDMainGroup/GiftBanner/Text: Got " + gift + " Peanuts..!!", shown);
	}

	[Fact]
	public void Power_ups_last_10_seconds_and_5_more_a_bought_step_with_the_newest_meter_first ()
	{
		// With TwoxIndex 2 and the rule in the test's name, 2x lasts 10 + 2 × 5 = 20 s, while the
		// shield lasts 10 s.
		using var p = Run (1, ("TwoxIndex", 2));
		Shield ();
		Powerups.collectedPowerup ((int)PowerupsMainControllerCS.PowerUps.Two_x);
		Transform twox = Play.Find ("HUDMainGroup/HUDPUMeterTwox").transform;
		Transform wire = Play.Find ("HUDMainGroup/HUDPUMeterWire_Rubber").transform;
		// 2x was collected after the shield, so its meter takes the first place and the wire meter
		// the second.
		Assert.Equal (PowerupsMainControllerCS.placesListOfPowerup [0], twox.localPosition);
		Assert.Equal (PowerupsMainControllerCS.placesListOfPowerup [1], wire.localPosition);
		p.Do ("wait 5");
		Shield ();
		// Renewing the shield at 5 s makes it the newest, so its meter moves to the first place.
		Assert.Equal (PowerupsMainControllerCS.placesListOfPowerup [0], wire.localPosition);
		// After 5 s of 20 the 2x bar has 15 / 20 = 0.75 left, inside the 0.7 to 0.8 range.
		Assert.InRange (Play.Find ("HUDMainGroup/HUDPUMeterTwox/HUD_PU_Meter_Bar_Parent").transform.localScale.x, 0.7f, 0.8f);
		p.Do ("wait 5.5");
		// At 10.5 s 2x is still on, past the plain 10 s, because of the two bought steps.
		Assert.True (Powerups.isPowerupActive (PowerupsMainControllerCS.PowerUps.Two_x));
		Shield ();
		// At 20.5 s 2x has ended and its meter has moved to y -200, while the shield renewed at
		// 10.5 s is still on.
		p.Do ("wait 10");
		Assert.False (Powerups.isPowerupActive (PowerupsMainControllerCS.PowerUps.Two_x));
		Assert.Equal (-200, twox.position.y);
		Assert.True (Powerups.isPowerupActive (PowerupsMainControllerCS.PowerUps.Wire_Into_RubberWire));
	}

	[Fact]
	public void Power_ups_work_without_their_HUD_meters_on_a_track_whose_menu_script_is_off ()
	{
		using var p = new Play ();
		p.Menu ();
		// City is loaded straight from the menu and its menu script is switched off 0.04 s in, so
		// the power-ups run without their HUD meters.
		Application.LoadLevel ("City");
		p.Do ("wait 0.04");
		Play.One<MenuScriptCS> ().enabled = false;
		p.Do ("wait 1");
		Powerups.collectedPowerup ((int)PowerupsMainControllerCS.PowerUps.Two_x);
		Powerups.collectedPowerup ((int)PowerupsMainControllerCS.PowerUps.Currency);
		// With 2x on, one currency pick-up counts 2; after 11 more seconds no power-up is left
		// active.
		Assert.Equal (2, Powerups.getCurrencyUnits ());
		p.Do ("wait 11");
		Assert.False (Powerups.isPowerupActive ());
	}

	[Fact]
	public void The_scooter_pulls_nearby_peanuts_to_the_runner ()
	{
		using var p = Run ();
		Shield ();
		Powerups.collectedPowerup ((int)PowerupsMainControllerCS.PowerUps.Scooter);
		Assert.True (Play.Find ("Player/PlayerRotation/PlayerMesh/Scooter"));
		// The peanut is put 60 ahead in lane 1 while the runner is in the middle lane, yet it is
		// collected within 0.3 s.
		GameObject peanut = Put ("Peanut", 60, 1);
		p.Do ("wait 0.3");
		Assert.False (peanut.activeSelf);
		Assert.Equal (1, Powerups.getCurrencyUnits ());
	}

	[Fact]
	public void Patches_are_recycled_ahead_with_fresh_obstacles_and_pick_ups ()
	{
		using var p = Run ();
		PatchesRandomizerCS patches = Play.One<PatchesRandomizerCS> ();
		GameObject first = patches.getCurrentPatch ();
		// Fourteen seconds of running, with the shield renewed each second, must move the current
		// patch on.
		for (int i = 0; i < 14; i++) {
			Shield ();
			p.Do ("wait 1");
		}
		Assert.False (Game.IsGameOver ());
		Assert.NotSame (first, patches.getCurrentPatch ());
		GameObject next = patches.getNextPatch ();
		// The next patch lies exactly 1000 further on x and holds at least one obstacle and one
		// pick-up among its direct children; an object count of 100 to 600 shows that patches are
		// not piling up.
		Assert.Equal (patches.getCurrentPatch ().transform.position.x + 1000, next.transform.position.x);
		Assert.Contains (next.transform.Cast<Transform> (), t => t.GetComponent<ObstacleScriptCS> () != null);
		Assert.Contains (next.transform.Cast<Transform> (), t => t.GetComponent<PowerupScriptCS> () != null);
		Assert.InRange (Engine.Objects.Count, 100, 600);
	}

	[Fact]
	public void The_cave_patch_gets_its_obstacles_when_it_is_laid ()
	{
		using var p = Run ();
		PatchMeshRender cave = Play.One<PatchMeshRender> ();
		// Calling DisableCurrentPatch(false) by hand makes the cave patch generate 30 to 39
		// objects, at least one at or beyond the x of the first cave's first child.
		cave.DisableCurrentPatch (false);
		Assert.InRange (cave.GeneratedList.Count, 30, 39);
		Assert.Contains (cave.GeneratedList, g => g.transform.position.x >= cave.caveTransformList [0].GetChild (0).position.x);
	}

	[Fact]
	public void Pause_from_the_back_key_or_the_pause_button_then_Resume_counts_3_2_1_in_real_time ()
	{
		using var p = Run ();
		// Back pauses the game with timeScale 0 and moves the pause menu to z 5000.
		p.Do ("back", "wait 1");
		Assert.True (Game.isGamePaused ());
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (new Vector3 (0, 0, 5000), Play.Find ("MenuGroup/PauseMenu").transform.position);
		float x = Player.position.x;
		// The counter reads 3 at 0.5 s and 2 at 2 s while the runner stays put, so with timeScale
		// at 0 it has to count in real time.
		p.Do ("tap MenuGroup/PauseMenu/Buttons/Button_Resume", "wait 0.5");
		Assert.Equal ("3", Play.Get<TextMesh> ("HUDMainGroup/PauseCounter").text);
		p.Do ("wait 1.5");
		Assert.Equal ("2", Play.Get<TextMesh> ("HUDMainGroup/PauseCounter").text);
		Assert.Equal (x, Player.position.x);
		p.Do ("wait 1.5");
		// After 3.5 s in all the run is going again at timeScale 1, and the HUD pause button
		// pauses it once more.
		Assert.False (Game.isGamePaused ());
		Assert.Equal (1, Time.timeScale);
		p.Do ("wait 0.6", "tap HUDMainGroup/HUDGroup/HUDPause", "wait 1");
		Assert.True (Game.isGamePaused ());
	}

	[Fact]
	public void The_pause_menu_toggles_sound_restarts_the_track_and_returns_to_the_menu ()
	{
		using var p = Run ();
		// The pause menu's Sound button shows Sound Off and stores "off" under Sound.
		string said = p.Do ("back", "wait 1", "tap MenuGroup/PauseMenu/Buttons/Button_Sound", "show");
		Assert.Contains ("MenuGroup/PauseMenu/Buttons/Button_Sound/SpriteFontObject: Sound Off", said);
		Assert.Equal ("off", PlayerPrefs.GetString ("Sound"));
		GameObject player = Play.Find ("Player");
		// Restart reloads City and destroys the old Player, and timeScale is back at 1 even though
		// the game was paused.
		p.Do ("tap MenuGroup/PauseMenu/Buttons/Button_Restart", "wait 0.5");
		Assert.Equal ("City", Application.loadedLevelName);
		Assert.False (player);
		Assert.Equal (1, Time.timeScale);
		// Menu, from a second pause, returns to Main, again with timeScale 1.
		p.Do ("wait 2.5", "back", "wait 1", "tap MenuGroup/PauseMenu/Buttons/Button_Menu", "wait 0.5");
		Assert.Equal ("Main", Application.loadedLevelName);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void Game_over_adds_the_peanuts_saves_the_scores_and_reports_the_run ()
	{
		// The run starts with 100 peanuts and a total score of 9990, 10 short of 10000; one peanut
		// and then a bar end it.
		using var p = Run (1, ("Peanuts", 100), ("totalScore", 9990));
		Put ("Peanut", 30);
		p.Do ("wait 0.6");
		Put ("Bar", 40);
		string said = p.Do ("wait 1", "show");
		int score = Game.getLevelScore ();
		Assert.Contains ("MenuGroup/GameOver/Buttons/Score/ScoreCounter: " + score, said);
		Assert.Contains ("MenuGroup/GameOver/Buttons/Peanuts/PeanutsCounter: 1", said);
		Assert.Contains ("[Analytics] CustomEvent Tuco_GameOver", said);
		Assert.Contains ("[Social] ReportScore YOUR_CITY_LEADERBOARD_ID " + score + " -> true", said);
		// The log must report the 10K achievement at 100, and the saved values are 101 peanuts,
		// 9990 plus the run's score, and the run's score as the track 1 high score.
		Assert.Contains ("ReportProgress YOUR_ACHIEVEMENT_10K_METER_ID 100 -> true", said);
		Assert.Equal (101, PlayerPrefs.GetInt ("Peanuts"));
		Assert.Equal (9990 + score, PlayerPrefs.GetInt ("totalScore"));
		Assert.Equal (score, PlayerPrefs.GetInt ("Track1 Name"));

		// Back on the menu, the level screen shows the run's score as its high score and the menu
		// shows the 101 peanuts.
		p.Do ("tap MenuGroup/GameOver/Buttons/Button_Menu", "wait 6", "tap MenuGroup/MainMenu/Play_button", "wait 2");
		Assert.Contains ("MenuGroup/LevelScreen/HighScore: " + score, p.Do ("show"));
		Assert.Contains ("MenuGroup/MainMenu/PeanutCount: 101", p.Do ("show"));
	}

	[Fact]
	public void A_pause_saves_what_the_run_has_so_far_and_game_over_adds_only_the_rest ()
	{
		using var p = Run (1, ("Peanuts", 10), ("totalScore", 0));
		Put ("Peanut", 30);
		// The run starts from 10 peanuts and a total of 0; one peanut and then a pause already
		// save 11 peanuts and the score so far as the track 1 high score.
		p.Do ("wait 0.3", "back", "wait 1");
		int paused = Game.getLevelScore ();
		Assert.Equal (11, PlayerPrefs.GetInt ("Peanuts"));
		Assert.Equal (paused, PlayerPrefs.GetInt ("Track1 Name"));
		// The 3.5 s wait covers the resume countdown.
		p.Do ("tap MenuGroup/PauseMenu/Buttons/Button_Resume", "wait 3.5");
		Put ("Peanut", 30);
		p.Do ("wait 0.3");
		Put ("Bar", 40);
		p.Do ("wait 1");
		Assert.True (Game.IsGameOver ());
		// 12, not 13, shows the peanut saved at the pause is not added again, and totalScore holds
		// the whole run's score once.
		Assert.Equal (12, PlayerPrefs.GetInt ("Peanuts"));
		Assert.Equal (Game.getLevelScore (), PlayerPrefs.GetInt ("Track1 Name"));
		Assert.Equal (Game.getLevelScore (), PlayerPrefs.GetInt ("totalScore"));
	}

	[Fact]
	public void A_lower_score_keeps_the_high_score_and_a_run_of_1000_reports_its_achievement ()
	{
		// A saved high score of 5000 stays when a lower run ends.
		using var p = Run (1, ("Track1 Name", 5000));
		// 999 reports nothing, while 1000 reports the 1K achievement at 100 and stores 1000.
		Playerprefs_Achievement.ThousandRunMeterGame (999);
		Put ("Bar", 40);
		p.Do ("wait 1");
		Assert.Equal (5000, PlayerPrefs.GetInt ("Track1 Name"));
		Assert.DoesNotContain ("YOUR_ACHIEVEMENT_1K_METER_ID", p.Log);
		Playerprefs_Achievement.ThousandRunMeterGame (1000);
		Assert.Contains ("YOUR_ACHIEVEMENT_1K_METER_ID 100 -> true", p.Log);
		Assert.Equal (1000, PlayerPrefs.GetInt ("ThousandMeterRuninGame"));
	}

	[Fact]
	public void Game_over_Restart_reloads_the_track_for_a_new_run ()
	{
		using var p = Run ();
		Put ("Bar", 40);
		// Restart from the game-over menu reloads City, and 3 s later a new run has started and is
		// not over.
		p.Do ("wait 1", "tap MenuGroup/GameOver/Buttons/Button_Restart", "wait 3");
		Assert.Equal ("City", Application.loadedLevelName);
		Assert.True (Game.IsGameStarted ());
		Assert.False (Game.IsGameOver ());
	}

	[Fact]
	public void The_first_play_of_a_track_shows_the_swipe_hints_once ()
	{
		// The first run of track 1 stores level1_Tutorial within 1.5 s, shows the Gesture hint and
		// marks the first swipe hint as done; after a restart the hint no longer appears.
		using var p = Run ();
		Shield ();
		p.Do ("wait 1.5");
		Assert.True (PlayerPrefs.HasKey ("level1_Tutorial"));
		Assert.True (Play.Find ("HUDMainGroup/Gesture"));
		Assert.True (TutorialCollider.DoneAllSwipe [0]);
		Game.procesClicksDeathMenu (MenuScriptCS.GameOverMenuEvents.Restart);
		p.Do ("wait 4");
		Assert.False (Play.Find ("HUDMainGroup/Gesture"));
	}

	[Fact]
	public void The_scenes_moving_parts_run ()
	{
		using var p = Run ();
		Shield ();
		// The starting cloud position, windmill angle and the yaw of a live peanut clone are
		// sampled so that their movement can be checked after the waits.
		Vector3 cloud = Play.Find ("Clouds/Cloud1").transform.position;
		float spin = Play.Find ("Windmill").transform.eulerAngles.z;
		Transform peanut = Engine.Objects.First (g => g.name == "Peanut(Clone)" && g.activeInHierarchy).transform;
		float turn = peanut.eulerAngles.y;
		// A crate 300 ahead in lane 1 has its animator on and the trig trigger fired within 0.2 s,
		// and the animator off again a second later.
		Animator crate = Put ("Crate", 300, 1).GetComponent<Animator> ();
		p.Do ("wait 0.2");
		Assert.True (crate.enabled);
		Assert.Contains ("trig", crate.triggered);
		p.Do ("wait 1");
		Assert.False (crate.enabled);
		Assert.True (Play.Find ("Clouds/Cloud1").transform.position.x > cloud.x);
		Assert.NotEqual (spin, Play.Find ("Windmill").transform.eulerAngles.z);
		Assert.NotEqual (turn, peanut.eulerAngles.y);
		Assert.True (Play.Get<MeshRenderer> ("Patch4/River").material.mainTextureOffset.x > 0);
		Assert.InRange (Play.Find ("HUDMainGroup/HUDGroup/HUDCurrencyGroup/PeanutIcon").transform.localScale.x, 10, 11);
		// The stub's fixed 1/30 s frame gives the 30 FPS shown here.
		Assert.Equal ("30 FPS", Play.Get<GUIText> ("FPS").text);
		Assert.True (Play.One<particleManager> ().IsInvoking ("InvokeWaterSplash"));
		Assert.Contains (Engine.Objects, g => g.name == "WaterSplash(Clone)" && g.activeInHierarchy && Mathf.Abs (g.transform.position.x - Player.position.x) < 20);
		Assert.Equal ("Hidden/VacuumShaders/Curved World/Particles/Addative", Play.One<ShaderReplacement> ().particleAdditive [0].shader.name);
		var bend = Play.One<VacuumShaders.CurvedWorld.CurvedWorld_GlobalController> ();
		// Eight more seconds, with the shield renewed each one, must leave a nonzero curved-world
		// bend.
		for (int i = 0; i < 8; i++) {
			Shield ();
			p.Do ("wait 1");
		}
		Assert.NotEqual (0, bend._V_CW_X_Bend_Size_GLOBAL + bend._V_CW_Y_Bend_Size_GLOBAL);
	}

	[Fact]
	public void Decorative_cars_pass_on_the_forest_track_before_the_run ()
	{
		using var p = new Play ();
		// Track 2 is made playable here in the same way Run does it, and 5.2 s after Play the run
		// has not started, yet at least one Car_ clone exists.
		PlayerPrefs.SetInt ("Track2 Name", 0);
		File.WriteAllBytes (Path.Combine (p.Data, "Forest.unity3d"), new byte[] { 1 });
		p.Menu ().Do ("tap MenuGroup/MainMenu/Play_button", "wait 2", "swipe down", "wait 1.5", "tap MenuGroup/LevelScreen/Play", "wait 5.2");
		Assert.Equal ("Forest", Application.loadedLevelName);
		Assert.False (Game.IsGameStarted ());
		Assert.Contains (Engine.Objects, g => g.name.StartsWith ("Car_") && g.name.EndsWith ("(Clone)"));
	}

	[Fact]
	public void setInScreen_places_sprites_in_the_bottom_corners_and_leaves_edge_placements_alone ()
	{
		using var p = new Play ();
		Camera cam = new GameObject ("Cam").AddComponent<Camera> ();
		// The expected numbers fit the stub's default 540 by 960 screen: size 96 spans ±96 on y
		// and 96 × 540 / 960 = ±54 on x.
		cam.orthographicSize = 96;
		// Builds an object with a 100-pixel square sprite, points it at the test camera, and
		// places it at once through setPos.
		setInScreen Place (setInScreen.orientation o)
		{
			GameObject g = new GameObject (o.ToString ());
			g.AddComponent<SpriteRenderer> ().sprite = Sprite.Create (new Texture2D (100, 100), new Rect (0, 0, 100, 100), Vector2.zero);
			setInScreen s = g.AddComponent<setInScreen> ();
			s.currCamera = cam;
			s.myOrientation = o;
			s.setPos ();
			return s;
		}
		// Each bottom corner is inset by 0.5 from the edges: -54 + 0.5 = -53.5 and -96 + 0.5 =
		// -95.5.
		Assert.Equal (new Vector3 (-53.5f, -95.5f, 0), Place (setInScreen.orientation.leftBottom).transform.position);
		Assert.Equal (new Vector3 (53.5f, -95.5f, 0), Place (setInScreen.orientation.rightBottom).transform.position);
		Assert.Equal (new Vector3 (0, 95.5f, 0), Place (setInScreen.orientation.top).transform.position);
	}
}
