// Builds the "Main" scene: the services, the sound, the menu's camera and player, and the menu screens that "MenuCamera" sees at x -500.
using UnityEngine;
using static Kit;

/// <summary>
/// Each assignment in Build hands one script a reference to another object or script made in the
/// same pass. Most screens are placed at x -500 under MenuGroup.
/// </summary>
static class MainScene
{
	/// <summary>
	/// Session.Start clears this to null and then sets it from "--assets". While it is null,
	/// LevelScreen keeps its own assetServerName.
	/// </summary>
	public static string assetServer;

	/// <summary>
	/// Reads the object's current position as OriginalPos, so the object must already be placed.
	/// The given point becomes DestinationPos, with time 1. For example, MainMenu is built at
	/// (-500, -200, 0) and gets (-500, 0, 0) as its destination. Returns the same object so the
	/// call can wrap Obj(...).
	/// </summary>
	static GameObject Slide (GameObject go, float x, float y, float z)
	{
		getPosition p = go.AddComponent<getPosition> ();
		p.OriginalPos = go.transform.position;
		p.DestinationPos = new Vector3 (x, y, z);
		p.time = 1;
		return go;
	}

	public static void Build ()
	{
		GameObject g = Obj ("GlobalManager");
		g.tag = "GlobalManager";
		g.AddComponent<GlobalManager> ();
		Obj ("PeanutsManager").AddComponent<PeanutsManager> ();
		StoreUI_Android iap = Obj ("StoreUI").AddComponent<StoreUI_Android> ();
		Obj ("EasyTouch").AddComponent<EasyTouch> ();
		Sound ();
		// The black background sits at x -500 with the menu screens. Its renderer starts disabled,
		// and it uses Mat's default shader.
		MeshRenderer black = Obj ("BlackBackground", null, -500, 200, 55).AddComponent<MeshRenderer> ();
		black.material = Mat ();
		black.enabled = false;
		// MenuCamera is orthographic with size 80 and sits at x -500. Every screen below uses that
		// x except PeanutsScreen at -700.
		Cam ("MenuCamera", -500, 0, -200, 80);

		Camera cam = Cam ("Main Camera", 200, 5, -20, 5);
		GameObject mc = cam.gameObject;
		mc.tag = "MainCamera";
		mc.transform.eulerAngles = new Vector3 (10, 0, 0);
		mc.AddComponent<Animator> ();
		CameraController_Menu cc = mc.AddComponent<CameraController_Menu> ();
		// The first entry is read after Cam has placed the camera, so the pair runs from (200, 5,
		// -20) to (200, 15, -20). Camera_Rotation pairs pitch 10 with pitch 30 in the same way.
		cc.Camera_pos = L (mc.transform.position, new Vector3 (200, 15, -20));
		cc.Camera_Rotation = L (new Vector3 (10, 0, 0), new Vector3 (30, 0, 0));
		cc.last_cam_Pos = 3000;
		mc.AddComponent<Scrolleffect> ();

		GameObject player = Obj ("Player", null, 200, 0, 0);
		player.AddComponent<LevelSelection> ().level = LevelSelection.levelName.Main;
		player.AddComponent<SwipeControlsCS> ();
		Player_Manager pm = player.AddComponent<Player_Manager> ();
		// Both SkinnedMeshRenderers are children of Player. Each character field gets a
		// one-element list.
		pm.character1 = L (Obj ("Character1", player).AddComponent<SkinnedMeshRenderer> ());
		pm.character2 = L (Obj ("Character2", player).AddComponent<SkinnedMeshRenderer> ());
		GameObject clouds = Obj ("Clouds", null, 200, 20, 40);

		GameObject mg = Obj ("MenuGroup");
		Menu_Manager mm = mg.AddComponent<Menu_Manager> ();
		// Player_Manager and MenuGroup's scripts share this single Menu_Manager.
		pm.Menu_ManagerCS = mm;
		GameObject menu = Slide (Obj ("MainMenu", mg, -500, -200, 0), -500, 0, 0);
		GameObject sound = Button ("Sound_button", menu, -30, 65);
		Art ("sound", sound);
		mm.Menu = L (menu);
		// The list order is Play, Sound, Store, Peanuts, Achievements. The sound button is made
		// first so its "sound" art can be added as a child.
		mm.delegateButtons = L (Button ("Play_button", menu, 0, -30), sound, Button ("Store_button", menu, -25, -60), Button ("Peanuts_button", menu, 25, -60), Button ("Achievements_button", menu, 30, 65));
		mm.exSprittext = L (Text ("PeanutCount", menu, 0, 65));
		mm.ColorsSprit_ = L (Art ("Logo", mg, -500, 30, 0, false).gameObject);
		mm.GroupOfCloud = L (Obj ("Cloud1", clouds, -30, 0, 0), Obj ("Cloud2", clouds, 30, 5, 0));

		GameObject lvl = Obj ("LevelScreen", mg, -500, 500, 60);
		LevelScreen ls = lvl.AddComponent<LevelScreen> ();
		LevelSelectionManager lsm = lvl.AddComponent<LevelSelectionManager> ();
		lsm.levelScreenCS = ls;
		lsm.levelBanner = Obj ("Banner", lvl, 0, 10, 1);
		cc.LevelSelectionManagerCS = lsm;
		// Play and Unlock sit at the same local point (0, -30) of LevelScreen.
		GameObject play = Button ("Play", lvl, 0, -30), unlock = Button ("Unlock", lvl, 0, -30);
		// LevelBack hangs under MenuGroup, not LevelScreen, and slides from (-500, -200, 50) to
		// (-530, -65, 50). Its "Button" child sits at the origin with z 0 instead of Button's
		// default -1.
		GameObject back = Slide (Obj ("LevelBack", mg, -500, -200, 50), -530, -65, 50);
		Button ("Button", back, 0, 0, 0);
		ls.PlayButton_Screen = play;
		ls.peanutStatus = unlock;
		ls.delegatButton = L (play, unlock, back, Button ("Leaderboard", lvl, 30, -65));
		ls.Gesture = Art ("Gesture", mg, -500, -20, -1, false).gameObject;
		ls.Others = L (Art ("Arrows", lvl, 0, -50, -1).gameObject);
		ls.levelSelectionManagerCS = lsm;
		if (assetServer != null)
			ls.assetServerName = assetServer;
		mm.LevelSelectionScreen = lvl;

		GameObject load = Obj ("LoadingScreen", mg, -500, 250, -150);
		// A chained assignment: the one LoadingScreenManager goes to both ls and lm.
		LoadingScreenManager lm = ls.LoadingScreenManagerCS = load.AddComponent<LoadingScreenManager> ();
		MeshRenderer bar = Obj ("Bar", load).AddComponent<MeshRenderer> ();
		// The same Material instance goes to the bar's renderer and to loadingBarMaterial.
		bar.material = lm.loadingBarMaterial = Mat ("Custom/LoadingBar");
		// The order is Title, Price (a child of Unlock), HighScore, and the loading screen's Text.
		ls.exSprite = L (Text ("Title", lvl, 0, 65), Text ("Price", unlock, 0, 10), Text ("HighScore", lvl, 0, 40), Text ("Text", load, 0, -20));

		// PeanutsScreen sits at x -700, 200 units off MenuCamera's x.
		GameObject pea = Obj ("PeanutsScreen", mg, -700, 0, 0);
		PeanutsScreen ps = mm.PeanutScreenCS = pea.AddComponent<PeanutsScreen> ();
		ps.BackButton = Button ("Back", pea, -30, -68);
		ps.PeanutsButton = L (Button ("BasketOfPeanuts", pea, 0, 40), Button ("BigBagOfPeanuts", pea, 0, 0), Button ("PeanutsBonanza", pea, 0, -40));

		GameObject st = mm.Store = Obj ("Store", mg, -500, 200, 0);
		StoreScreen ss = st.AddComponent<StoreScreen> ();
		StoreManager sm = ss.storeManagerCS = st.AddComponent<StoreManager> ();
		// Characters and Offers are placed 500 along z from GetPeanuts.
		GameObject ups = Obj ("GetPeanuts", st), chars = Obj ("Characters", st, 0, 0, 500);
		ss.storeList = L (ups, chars, Obj ("Offers", st, 0, 0, 500));
		ss.storeActionButton = L (Button ("Left", st, -38, 0, -2), Button ("Right", st, 38, 0, -2), Button ("Back", st, -30, -68, -2), Button ("Peanuts", st, 30, 68, -2));
		ss.exSprittext = L (Text ("PeanutCount", st, 0, 68));
		ss.GlowObject = Art ("Glow", st, 30, 68, -1).gameObject;
		ss.powerupUpgrade = L<GameObject> ();
		ss.peanutBanners = L<GameObject> ();
		// banners[i] and steps[i] are paired by index, and the loop runs over all four pairs.
		string[] banners = { "2xPeanutWhiteBanner", "WireTurnIntoRubberWhiteBanner", "RubberShoesWhiteBanner", "Kid'sScooterWhiteBanner" };
		string[] steps = { "GroupOf2x", "GroupOfWireTurnIntoRubber", "GroupOfRubber", "GroupOfScooter" };
		for (int i = 0; i < 4; i++) {
			// Banners stack 30 apart down from y 45, giving y 45, 15, -15 and -45.
			GameObject b = Obj (banners [i], ups, 0, 45 - 30 * i, -1);
			GameObject pb = Obj ("PeanutBanner", b, 10, 0, -1);
			// PeanutsCounter sits under a second PeanutBanner nested in pb. Only pb goes into
			// peanutBanners.
			Text ("PeanutsCounter", Obj ("PeanutBanner", pb), 0, 0);
			ss.peanutBanners.Add (pb);
			ss.powerupUpgrade.Add (Button ("Upgrade", b, 30, 0));
			// Each step group is a root object, not a child of its banner, and holds Step1 to
			// Step5.
			GameObject group = Obj (steps [i]);
			for (int j = 1; j <= 5; j++)
				Art ("Step" + j, group);
		}
		GameObject c1 = Button ("Character1", chars, -20, 0), c2 = Button ("Character2", chars, 20, 0);
		ss.characterSelect = L (c1, c2);
		// The order is each character's Ribbon, a hidden Tick, then the Lock on Character2.
		ss.Othersprite = L (Art ("Ribbon", c1, 0, -15).gameObject, Art ("Ribbon", c2, 0, -15).gameObject, Art ("Tick", chars, 0, 20, -1, false).gameObject, Art ("Lock", c2, 0, 0, -1).gameObject);
		ss.PeanutsScreen = pea;
		ss.Player_ManagerCS = pm;
		sm.StoreScreenCS = ss;
		sm.twoUpdateSprite = Sprite ();
		sm.WireUpdateSprite = Sprite ();
		sm.RubberUpdateSprite = Sprite ();
		sm.SCooterUpdateSprite = Sprite ();

		GameObject bx = mm.ConfirmationDialogueBox = Obj ("ConfirmationBox", mg, -500, 0, -100);
		// Zero scale hides the box from Session's "show", which skips any object with a zero x or
		// y scale up its chain.
		bx.transform.localScale = Vector3.zero;
		ConfirmationDialogueBoxManager box = bx.AddComponent<ConfirmationDialogueBoxManager> ();
		// Yes and Shop share (-15, -15), No and Cancel share (15, -15), and Ok sits at the centre.
		box.Buttons = L (Button ("Yes", bx, -15, -15), Button ("No", bx, 15, -15), Button ("Shop", bx, -15, -15), Button ("Cancel", bx, 15, -15), Button ("Ok", bx, 0, -15));
		box.exsprite = L (Text ("Line1", bx, 0, 15), Text ("Line2", bx, 0, 5));
		box.peanutScreenManagerCS = ps;
		box.StoreScreenCS = ss;
		// The chained assignment hands this single dialog manager to all four scripts.
		iap.ConfirmationDialogueBoxManagerCS = ls.ConfirmationDialogueBoxManagerCS = ss.ConfirmationDialogueBoxManagerCS = sm.ConfirmationDialogueBoxManagerCS = box;
	}
}
