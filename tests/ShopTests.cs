// The track list, unlocking, playing a track, leaderboard and achievements, the store, upgrades, characters, the peanut shop.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Starts a Play with the given options and writes the peanut balance before Menu() runs, so
	/// the menu comes up with that saved balance.
	/// </summary>
	static Play Menu (int peanuts = 0, params string[] options)
	{
		var p = new Play (options);
		PlayerPrefs.SetInt ("Peanuts", peanuts);
		return p.Menu ();
	}

	/// <summary>
	/// Opens the track list from the main menu and then swipes to the given track; the two-second
	/// wait lets the camera move finish before swiping.
	/// </summary>
	static void ToTrack (Play p, int track)
	{
		p.Do ("tap MenuGroup/MainMenu/Play_button", "wait 2");
		SwipeTo (p, track);
	}

	/// <summary>
	/// Makes at most six swipes, each followed by a 1.5-second wait so the camera settles. A swipe
	/// down raises the track index and a swipe up lowers it, so going from track 1 to track 3 takes
	/// two swipes down. The assert fails the test if six swipes were not enough.
	/// </summary>
	static void SwipeTo (Play p, int track)
	{
		for (int i = 0; i < 6 && (int)LevelSelectionManager.level != track; i++)
			p.Do ((int)LevelSelectionManager.level < track ? "swipe down" : "swipe up", "wait 1.5");
		Assert.Equal (track, (int)LevelSelectionManager.level);
	}

	/// <summary>
	/// Reads the confirmation box from "show" by keeping only its Line entries. It takes the text
	/// after the first ": " on each entry, trims it, and joins the pieces with "/". Entries ending
	/// in ": Purchase" and ": Failed..!!" become "Purchase/Failed..!!".
	/// </summary>
	static string Box (Play p) => string.Join ("/", p.Do ("show").Split ('\n').Where (l => l.StartsWith ("MenuGroup/ConfirmationBox/Line")).Select (l => l.Substring (l.IndexOf (": ") + 2).Trim ()));

	/// <summary>A loopback asset server: serves the bytes, counts requests, and may hold its answer back.</summary>
	sealed class AssetServer : IDisposable
	{
		/// <summary>
		/// Listens on the loopback port chosen in the constructor and is closed by Dispose.
		/// </summary>
		readonly HttpListener http = new HttpListener ();
		/// <summary>
		/// Starts set, so each request is answered at once. After Reset, each answer waits until
		/// Set is called or five seconds pass.
		/// </summary>
		public readonly ManualResetEventSlim Open = new ManualResetEventSlim (true);
		/// <summary>
		/// Incremented on the listener thread with Interlocked and read by the tests to count
		/// downloads.
		/// </summary>
		public int Requests;
		public string Url;

		public AssetServer (byte[] bytes)
		{
			// Binds a TCP listener to port 0 so the system picks a free loopback port, reads that
			// port, then stops the listener so HttpListener can take the port.
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop ();
			http.Prefixes.Add (Url);
			http.Start ();
			// Background thread that serves one request at a time until the listener is closed.
			// After Close, GetContext throws, the catch swallows it, and IsListening ends the
			// loop.
			new Thread (() => {
				while (http.IsListening)
					try {
						HttpListenerContext c = http.GetContext ();
						Interlocked.Increment (ref Requests);
						// Each request is counted before it is held, so a test can check the count
						// while the answer is still waiting.
						Open.Wait (5000);
						// Only this exact path gets a 200 with the bytes. Any other path, such as
						// one under "missing/", gets an empty 404.
						bool known = c.Request.Url.AbsolutePath == "/android/3/Forest.unity3d";
						c.Response.StatusCode = known ? 200 : 404;
						if (known)
							c.Response.OutputStream.Write (bytes, 0, bytes.Length);
						c.Response.Close ();
					} catch (Exception) { }
			}) { IsBackground = true }.Start ();
		}

		/// <summary>
		/// Sets Open before closing so any held request is released instead of waiting out its five
		/// seconds.
		/// </summary>
		public void Dispose () { Open.Set (); http.Close (); }
	}

	[Fact]
	public void Track_list_scrolls_with_swipes_showing_prices_of_locked_tracks_and_the_hint_once ()
	{
		using var p = Menu ();
		p.Do ("tap MenuGroup/MainMenu/Play_button", "wait 2");
		Assert.True (LevelScreen.LevelScreenEnable);
		// The swipe hint is shown the first time the track list opens.
		Assert.True (Play.Get<SpriteRenderer> ("MenuGroup/Gesture").enabled);
		GameObject play = Play.Find ("MenuGroup/LevelScreen/Play");
		Assert.True (play.activeSelf);
		Assert.Contains ("MenuGroup/LevelScreen/HighScore: 0", p.Do ("show"));
		float x = Play.Find ("Main Camera").transform.position.x;
		p.Do ("swipe down", "wait 1.5");
		// Swiping down moves the camera to a larger x and selects track 2. Track 2 is locked, so
		// its 2000 price shows and the Play button is hidden until the list is back on track 1.
		Assert.True (Play.Find ("Main Camera").transform.position.x > x);
		Assert.Equal (LevelSelectionManager.level_Current.level2, LevelSelectionManager.level);
		Assert.Contains ("MenuGroup/LevelScreen/Unlock/Price: 2000", p.Do ("show"));
		Assert.False (play.activeSelf);
		SwipeTo (p, 1);
		Assert.True (play.activeSelf);

		p.Do ("back", "wait 1");
		// The hint is turned off by hand here, and opening the list again must not turn it back
		// on.
		Play.Get<SpriteRenderer> ("MenuGroup/Gesture").enabled = false;
		p.Do ("tap MenuGroup/MainMenu/Play_button", "wait 2");
		Assert.False (Play.Get<SpriteRenderer> ("MenuGroup/Gesture").enabled);
	}

	[Fact]
	public void Back_during_the_camera_move_pops_its_entry_so_the_track_list_still_scrolls ()
	{
		using var p = Menu ();
		// Back is pressed right after the store tap, while the camera is still moving. Only one
		// entry may remain in the back list, or the later swipe would not reach track 2.
		p.Do ("tap MenuGroup/MainMenu/Store_button", "back", "wait 1");
		Assert.Single (Menu_Manager.backButtonList);
		p.Do ("tap MenuGroup/MainMenu/Play_button", "wait 2", "swipe down", "wait 1.5");
		Assert.Equal (LevelSelectionManager.level_Current.level2, LevelSelectionManager.level);
	}

	[Fact]
	public void Unlocking_with_saved_peanuts_spends_2000_and_the_last_one_reports_the_achievement ()
	{
		// 4500 peanuts pay for two 2000 unlocks: track 2 leaves 2500 and track 3 leaves 500.
		using var p = Menu (4500);
		ToTrack (p, 2);
		string said = p.Do ("tap MenuGroup/LevelScreen/Unlock", "show");
		Assert.Contains ("MenuGroup/MainMenu/PeanutCount: 2500", said);
		Assert.Contains ("[Analytics] CustomEvent Tuco_LevelUnlock {LevelUnlock: Forest}", said);
		Assert.True (PlayerPrefs.HasKey ("Track2 Name"));
		Assert.True (Play.Find ("MenuGroup/LevelScreen/Play").activeSelf);
		// The levels-unlocked achievement is reported only on the second unlock, the one for track
		// 3.
		Assert.DoesNotContain ("YOUR_ACHIEVEMENT_LEVELS_UNLOCKED_ID", said);
		SwipeTo (p, 3);
		Assert.Contains ("YOUR_ACHIEVEMENT_LEVELS_UNLOCKED_ID 100 -> true", p.Do ("tap MenuGroup/LevelScreen/Unlock"));
		Assert.Equal (500, PlayerPrefs.GetInt ("Peanuts"));

		// After a restart, track 3 still shows Play, so the unlock was saved.
		p.Start ();
		ToTrack (p.Menu (), 3);
		Assert.True (Play.Find ("MenuGroup/LevelScreen/Play").activeSelf);
	}

	[Fact]
	public void Unlocking_without_enough_peanuts_says_how_many_more_and_offers_the_shop ()
	{
		// Track 2 costs 2000, so 1500 peanuts fall 500 short, and the box names that difference.
		using var p = Menu (1500);
		ToTrack (p, 2);
		p.Do ("tap MenuGroup/LevelScreen/Unlock", "wait 1");
		Assert.Equal ("You need more/500 Peanuts.!!", Box (p));
		Assert.True (Play.Find ("MenuGroup/ConfirmationBox/Shop") && Play.Find ("MenuGroup/ConfirmationBox/Cancel"));
		Assert.False (PlayerPrefs.HasKey ("Track2 Name"));
		Assert.Equal (1500, PlayerPrefs.GetInt ("Peanuts"));
		p.Do ("tap MenuGroup/ConfirmationBox/Shop", "wait 1");
		Assert.True (PeanutsScreen.PeanutScreenEnable);
		p.Do ("back", "wait 1");
		Assert.False (PeanutsScreen.PeanutScreenEnable);
		// After Shop and back, the confirmation box is scaled to zero and does not show again over
		// the menu.
		Assert.Equal (Vector3.zero, Play.Find ("MenuGroup/ConfirmationBox").transform.localScale);
	}

	[Fact]
	public void Track_1_loads_City_behind_the_loading_screen_filling_the_bar ()
	{
		using var p = Menu ();
		p.Do ("tap MenuGroup/MainMenu/Play_button", "wait 2", "tap MenuGroup/LevelScreen/Play");
		// Right after Play the loading screen sits at y 0 and covers the menu. A second later City
		// has loaded.
		Assert.Equal (0, Play.Find ("MenuGroup/LoadingScreen").transform.position.y);
		p.Do ("wait 1");
		Assert.Equal ("City", Application.loadedLevelName);
	}

	[Fact]
	public void Track_2_is_downloaded_saved_with_its_version_then_loaded_from_the_cache ()
	{
		byte[] bundle = System.Text.Encoding.ASCII.GetBytes ("forest bundle");
		using var server = new AssetServer (bundle);
		using var p = Menu (2000, "--assets", server.Url);
		// Saved bundle versions start at 3, 2, 3. After the download, the second entry becomes 3,
		// the version the server's /android/3/ path serves.
		PlayerPrefsX.SetIntArray ("savedBundleVesrion", new[] { 3, 2, 3 });
		ToTrack (p, 2);
		p.Do ("tap MenuGroup/LevelScreen/Unlock", "tap MenuGroup/LevelScreen/Play", "wait 2");
		Assert.Equal ("Forest", Application.loadedLevelName);
		Assert.Equal (1, server.Requests);
		// The downloaded bytes are written to the data folder under the bundle's file name.
		Assert.Equal (bundle, File.ReadAllBytes (Path.Combine (p.Data, "Forest.unity3d")));
		Assert.Equal (new[] { 3, 3, 3 }, PlayerPrefsX.GetIntArray ("savedBundleVesrion"));

		// Restarts with the same server. Loading track 2 again must read the cached file, so the
		// request count stays at one while the bar stays between 0 and 1 every frame-length wait.
		p.Start ("--assets", server.Url);
		ToTrack (p.Menu (), 2);
		p.Do ("tap MenuGroup/LevelScreen/Play");
		Material bar = Play.One<LoadingScreenManager> ().loadingBarMaterial;
		for (int i = 0; i < 10 && Application.loadedLevelName == "Main"; i++) {
			Assert.InRange (bar.GetFloat ("_Path"), 0f, 1f);
			p.Do ("wait 0.034");
		}
		Assert.Equal ("Forest", Application.loadedLevelName);
		Assert.Equal (1, server.Requests);
	}

	[Fact]
	public void A_failed_download_closes_the_loading_screen_and_says_so ()
	{
		using var server = new AssetServer (new byte[0]);
		// The "missing/" prefix makes every request a 404, so the download fails.
		using var p = Menu (2000, "--assets", server.Url + "missing/");
		ToTrack (p, 2);
		p.Do ("tap MenuGroup/LevelScreen/Unlock", "tap MenuGroup/LevelScreen/Play", "wait 2");
		Assert.Equal ("Something went/wrong..!!", Box (p));
		// A failed download moves the loading screen back to y 250, stays in Main, and saves no
		// file.
		Assert.Equal (250, Play.Find ("MenuGroup/LoadingScreen").transform.position.y);
		Assert.Equal ("Main", Application.loadedLevelName);
		Assert.False (File.Exists (Path.Combine (p.Data, "Forest.unity3d")));
	}

	[Fact]
	public void Back_during_the_download_cancels_it ()
	{
		using var server = new AssetServer (new byte[] { 1 });
		// Holds the server's answer so the download is still at 0% when back is pressed. The
		// answer is released only afterwards.
		server.Open.Reset ();
		using var p = Menu (2000, "--assets", server.Url);
		ToTrack (p, 2);
		p.Do ("tap MenuGroup/LevelScreen/Unlock", "tap MenuGroup/LevelScreen/Play", "wait 0.3");
		Assert.Contains ("MenuGroup/LoadingScreen/Text: Downloading 0%", p.Do ("show"));
		p.Do ("back");
		server.Open.Set ();
		p.Do ("wait 2");
		Assert.Equal ("Main", Application.loadedLevelName);
		Assert.Equal (250, Play.Find ("MenuGroup/LoadingScreen").transform.position.y);
		Assert.False (File.Exists (Path.Combine (p.Data, "Forest.unity3d")));
	}

	[Fact]
	public void The_loading_bar_starts_empty_each_time_it_shows ()
	{
		using var p = Menu ();
		LoadingScreenManager loading = Play.One<LoadingScreenManager> ();
		// The bar is set to 0.8 by hand, and EnableScreen must reset it to 0.
		loading.loadingBarMaterial.SetFloat ("_Path", 0.8f);
		loading.EnableScreen ();
		Assert.Equal (0, loading.loadingBarMaterial.GetFloat ("_Path"));
	}

	[Fact]
	public void Leaderboard_and_achievement_buttons_show_what_was_reported ()
	{
		using var p = Menu ();
		// The score posted here must be the one the leaderboard UI shows.
		GlobalManager.PostToLeaderboard ("YOUR_CITY_LEADERBOARD_ID", 321);
		Assert.Contains ("[Social] ShowAchievementsUI", p.Do ("tap MenuGroup/MainMenu/Achievements_button"));
		Assert.Contains ("[Social] ShowLeaderboardUI {YOUR_CITY_LEADERBOARD_ID: 321}", p.Do ("tap MenuGroup/MainMenu/Play_button", "wait 2", "tap MenuGroup/LevelScreen/Leaderboard"));
	}

	[Fact]
	public void Store_opens_over_the_menu_cycles_its_three_panels_wrapping_and_closes_with_its_back_button ()
	{
		using var p = Menu ();
		p.Do ("tap MenuGroup/MainMenu/Store_button", "wait 1");
		StoreScreen store = Play.One<StoreScreen> ();
		// The front panel is the one at z 0; this returns its index in storeList.
		int Front () => store.storeList.FindIndex (s => s.transform.position.z == 0);
		Assert.Equal (0, Front ());
		p.Do ("tap MenuGroup/Store/Right");
		Assert.Equal (1, Front ());
		// Two Left taps go from 1 to 0 and then wrap to 2. Swipe left then wraps 2 to 0, and swipe
		// right wraps 0 back to 2.
		p.Do ("tap MenuGroup/Store/Left", "tap MenuGroup/Store/Left");
		Assert.Equal (2, Front ());
		p.Do ("swipe left");
		Assert.Equal (0, Front ());
		p.Do ("swipe right");
		Assert.Equal (2, Front ());
		p.Do ("tap MenuGroup/Store/Back", "wait 1");
		Assert.False (StoreScreen.StoreScreenEnable);
		Assert.Single (Menu_Manager.backButtonList);
	}

	[Fact]
	public void Upgrade_steps_cost_300_600_1000_1500_2000_and_after_five_the_button_goes ()
	{
		using var p = Menu (5500);
		p.Do ("tap MenuGroup/MainMenu/Store_button", "wait 1");
		StoreManager store = Play.One<StoreManager> ();
		string up = "tap MenuGroup/Store/GetPeanuts/2xPeanutWhiteBanner/Upgrade";
		// Balances after each step: 5500 less 300 is 5200, less 600 is 4600, less 1000 is 3600,
		// less 1500 is 2100, less 2000 is 100.
		int[] left = { 5200, 4600, 3600, 2100, 100 };
		for (int i = 0; i < 5; i++) {
			p.Do (up);
			Assert.Equal (left [i], PlayerPrefs.GetInt ("Peanuts"));
			Assert.Equal (i + 1, PlayerPrefs.GetInt ("TwoxIndex"));
			// After step i+1, exactly i+1 of the five step sprites show the upgraded sprite.
			Assert.Equal (i + 1, Enumerable.Range (0, 5).Count (j => Play.Get<SpriteRenderer> ("GroupOf2x/Step" + (j + 1)).sprite == store.twoUpdateSprite));
		}
		Assert.False (Play.Find ("MenuGroup/Store/GetPeanuts/2xPeanutWhiteBanner/Upgrade"));
		// The first wire step costs 300, so the 100 left is not enough and WireIndex stays 0.
		p.Do ("tap MenuGroup/Store/GetPeanuts/WireTurnIntoRubberWhiteBanner/Upgrade", "wait 1");
		Assert.Equal ("You need more/Peanuts.!!", Box (p));
		Assert.Equal (0, PlayerPrefs.GetInt ("WireIndex"));

		// After a restart, the full 2x upgrade still has no button and the wire price still reads
		// 300.
		p.Start ();
		p.Menu ();
		Assert.False (Play.Find ("MenuGroup/Store/GetPeanuts/2xPeanutWhiteBanner/Upgrade"));
		Assert.Contains ("WireTurnIntoRubberWhiteBanner/PeanutBanner/PeanutBanner/PeanutsCounter: 300", p.Do ("show"));
	}

	[Fact]
	public void The_twentieth_upgrade_step_reports_the_upgrade_achievement ()
	{
		using var p = new Play ();
		// Three upgrades at 5 and the scooter at 4 make 19 steps, so this buy is the twentieth.
		// The scooter's fifth step costs the full 2000.
		foreach (string k in new[] { "TwoxIndex", "WireIndex", "RubberIndex" })
			PlayerPrefs.SetInt (k, 5);
		PlayerPrefs.SetInt ("ScooterIndex", 4);
		PlayerPrefs.SetInt ("Peanuts", 2000);
		p.Menu ();
		string said = p.Do ("tap MenuGroup/MainMenu/Store_button", "wait 1", "tap MenuGroup/Store/GetPeanuts/Kid'sScooterWhiteBanner/Upgrade");
		Assert.Contains ("ReportProgress YOUR_ACHIEVEMENT_POWERUP_UPGRADE_ID 100 -> true", said);
		Assert.Equal (0, PlayerPrefs.GetInt ("Peanuts"));
	}

	[Fact]
	public void The_second_character_is_bought_once_for_2500_then_chosen_for_free ()
	{
		// 3000 less 2500 leaves 500. Switching between the two characters afterwards only changes
		// the saved "character" value and costs nothing.
		using var p = Menu (3000);
		p.Do ("tap MenuGroup/MainMenu/Store_button", "wait 1", "tap MenuGroup/Store/Right");
		string said = p.Do ("tap MenuGroup/Store/Characters/Character2");
		Assert.Equal (500, PlayerPrefs.GetInt ("Peanuts"));
		Assert.Contains ("ReportProgress YOUR_ACHIEVEMENT_GET_WARRIOR_ID 100 -> true", said);
		Assert.Equal (Player_Manager.playerSelEnum.charcter2Enum, Player_Manager.character);
		Assert.True (Play.Get<SkinnedMeshRenderer> ("Player/Character2").enabled);
		Assert.False (Play.Get<SkinnedMeshRenderer> ("Player/Character1").enabled);
		p.Do ("tap MenuGroup/Store/Characters/Character1");
		Assert.Equal (0, PlayerPrefs.GetInt ("character"));
		p.Do ("tap MenuGroup/Store/Characters/Character2");
		Assert.Equal (1, PlayerPrefs.GetInt ("character"));
		Assert.Equal (500, PlayerPrefs.GetInt ("Peanuts"));
	}

	[Fact]
	public void The_second_character_stays_locked_without_2500_peanuts ()
	{
		// One peanut short of 2500, so nothing is bought, character 1 stays selected and the lock
		// stays on.
		using var p = Menu (2499);
		p.Do ("tap MenuGroup/MainMenu/Store_button", "wait 1", "tap MenuGroup/Store/Right", "tap MenuGroup/Store/Characters/Character2", "wait 1");
		Assert.Equal ("You need more/Peanuts.!!", Box (p));
		Assert.False (PlayerPrefs.HasKey ("character2"));
		Assert.Equal (Player_Manager.playerSelEnum.charcter1Enum, Player_Manager.character);
		Assert.True (Play.Find ("MenuGroup/Store/Characters/Character2/Lock"));
	}

	[Fact]
	public void Peanut_packs_from_menu_and_store_answer_unpaid_as_a_failed_purchase ()
	{
		using var p = Menu ();
		p.Do ("tap MenuGroup/MainMenu/Peanuts_button", "wait 1", "tap MenuGroup/PeanutsScreen/BigBagOfPeanuts", "wait 1");
		Assert.Equal ("Purchase/Failed..!!", Box (p));
		// The store's Peanuts button opens the same peanut screen as the menu button, and an
		// unpaid pack fails there too.
		p.Do ("tap MenuGroup/ConfirmationBox/Ok", "wait 1", "back", "wait 1", "tap MenuGroup/MainMenu/Store_button", "wait 1", "tap MenuGroup/Store/Peanuts", "wait 1");
		Assert.True (PeanutsScreen.PeanutScreenEnable);
		p.Do ("tap MenuGroup/PeanutsScreen/PeanutsBonanza", "wait 1");
		Assert.Equal ("Purchase/Failed..!!", Box (p));
		Assert.Equal (0, PlayerPrefs.GetInt ("Peanuts"));
	}

	[Fact]
	public void Peanut_packs_offline_say_there_is_no_internet ()
	{
		using var p = Menu (0, "--offline");
		string said = p.Do ("tap MenuGroup/MainMenu/Peanuts_button", "wait 1", "tap MenuGroup/PeanutsScreen/BasketOfPeanuts", "wait 1");
		Assert.Equal ("Oppss! No Internet/Connection ..!!", Box (p));
		// Offline, the purchase stops before any store inventory query is made.
		Assert.DoesNotContain ("[IAB] queryInventory", said);
	}

	[Fact]
	public void A_paid_pack_adds_its_peanuts_and_says_so ()
	{
		using var p = Menu (100);
		// Marks this pack as paid, so the next purchase of it succeeds: 100 plus 15000 gives
		// 15100. Buying it again fails, so one payment covers one purchase.
		GoogleIAB.payFor ("com.solranex.tucotuco.bigbagofbasket");
		p.Do ("tap MenuGroup/MainMenu/Peanuts_button", "wait 1", "tap MenuGroup/PeanutsScreen/BigBagOfPeanuts", "wait 1");
		Assert.Equal ("15000 Peanuts/Purchased .!!", Box (p));
		Assert.Equal (15100, PlayerPrefs.GetInt ("Peanuts"));
		p.Do ("tap MenuGroup/ConfirmationBox/Ok", "wait 1", "tap MenuGroup/PeanutsScreen/BigBagOfPeanuts", "wait 1");
		Assert.Equal ("Purchase/Failed..!!", Box (p));
	}
}
