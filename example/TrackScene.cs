// Builds the track scenes ("City", "Forest", "Highway"): the runner, its colliders and patches with obstacle and pick-up templates, the HUD and menus that "HUDMainGroup/HUDCamera" sees at z 5000, and the effects.
using System.Collections.Generic;
using UnityEngine;
using VacuumShaders.CurvedWorld;
using static Kit;

/// <summary>
/// Build runs once per track scene. templates and mats are static and replaced on each call, so
/// Obstacle and Pickup must run after Build has set them.
/// </summary>
static class TrackScene
{
	// The player's start: x inside the first patch, y the ground, z the middle lane (lanes at z 10, -23, -56).
	const float X0 = 100, Z0 = -23, W = 33, Len = 1000;
	static GameObject templates;
	/// <summary>
	/// Gathers each obstacle's renderer material. Build hands this same list to
	/// PatchAnimationScript.
	/// </summary>
	static List<Material> mats;

	/// <summary>
	/// cy lifts the box centre. For example, bottom 12 and h 28 give centre 26, so the box spans y
	/// 12 to 40.
	/// </summary>
	static BoxCollider Box (GameObject go, float w, float h, float d, float cy = 0, bool trigger = false)
	{
		BoxCollider b = go.AddComponent<BoxCollider> ();
		b.size = new Vector3 (w, h, d);
		b.center = new Vector3 (0, cy, 0);
		b.isTrigger = trigger;
		return b;
	}

	static MeshRenderer Mesh (string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool shown = true)
	{
		MeshRenderer r = Obj (name, parent, x, y, z).AddComponent<MeshRenderer> ();
		r.enabled = shown;
		return r;
	}

	static ParticleSystem Particles (string name, GameObject parent, bool active = true)
	{
		GameObject go = Obj (name, parent);
		go.AddComponent<MeshRenderer> ();
		go.SetActive (active);
		return go.AddComponent<ParticleSystem> ();
	}

	static float[] Lanes ()
	{
		// Order +W, 0, -W gives {10, -23, -56}, matching ControllerScriptCS.getLaneZ for lanes -1,
		// 0 and 1.
		return new[] { Z0 + W, Z0, Z0 - W };
	}

	// A box from `bottom` to bottom + h above its patch; w along the run, d across the lanes.
	static GameObject Obstacle (string name, string tag, bool multi, float bottom, float h, float d, float w, int freq, bool active = false)
	{
		GameObject go = Obj (name, templates, 0, 0, Z0);
		go.tag = tag;
		MeshRenderer r = go.AddComponent<MeshRenderer> ();
		// Reading r.material gives the renderer its own material instance, and that instance is
		// what goes into mats.
		mats.Add (r.material);
		ObstacleScriptCS o = go.AddComponent<ObstacleScriptCS> ();
		o.boxCollider = Box (go, w, h, d, bottom + h / 2);
		o.meshRenderer = r;
		o.obstacleAreaType = multi ? ElementsGeneratorCS.ElementType.MultiLaneObstacle : ElementsGeneratorCS.ElementType.SingleLaneObstacle;
		o.frequency = freq;
		// Multi-lane obstacles get no displacement factors; single-lane ones get -1, 0 and 1.
		o.DisPlacementFactor = multi ? new float[0] : new float[] { -1, 0, 1 };
		// Left inactive by default, as a template under Templates.
		go.SetActive (active);
		return go;
	}

	// Ducked, the front collider reaches y 10: the crate's bottom, so a ducking player breaks it.
	static GameObject Crate (string name, int freq, bool active = false)
	{
		GameObject go = Obstacle (name, "BreakableObject", false, 10, 20, 24, 10, freq, active);
		go.AddComponent<Animator> ();
		go.AddComponent<Temp> ();
		return go;
	}

	/// <summary>
	/// Adds a hidden "Rubber" child and a Random_set_Position whose Xvalue holds the three lane z
	/// values.
	/// </summary>
	static GameObject Wire (GameObject go)
	{
		Mesh ("Rubber", go, 0, 0, 0, false);
		Random_set_Position r = go.AddComponent<Random_set_Position> ();
		r.Obstacle = Random_set_Position.Obstacles.Electric_Wire;
		r.Xvalue = Lanes ();
		return go;
	}

	static GameObject Pickup (string name, PowerupsMainControllerCS.PowerUps kind, float size)
	{
		// Pick-ups float at y 10 in the middle lane with a trigger cube of side size, and start
		// inactive.
		GameObject go = Obj (name, templates, 0, 10, Z0);
		go.AddComponent<MeshRenderer> ();
		Box (go, size, size, size, 0, true);
		RotateCollectibles rc = go.AddComponent<RotateCollectibles> ();
		rc.powerupType = kind;
		rc.Pos_toBounceObject = 10;
		go.AddComponent<PowerupScriptCS> ();
		go.SetActive (false);
		return go;
	}

	static GameObject Tap (string name, GameObject parent, float x, float y)
	{
		GameObject go = Obj (name, parent, x, y);
		// A 30 by 14 by 2 box at local z 0. Boxes 20 apart in y, as on PauseMenu, do not overlap.
		Box (go, 30, 14, 2);
		return go;
	}

	/// <summary>
	/// Puts the panel 5000 along z in its group with a Background 5 behind, and returns the new
	/// "Buttons" child. Callers therefore build PauseMenu/Buttons/... paths.
	/// </summary>
	static GameObject Menu (string name, GameObject group)
	{
		GameObject go = Obj (name, group, 0, 200, 5000);
		Mesh ("Background", go, 0, 0, 5);
		return Obj ("Buttons", go);
	}

	public static void Build (LevelSelection.levelName track)
	{
		// t is the track index 0 to 2 that Session registers. Every branch below keys on it.
		int t = (int)track;
		mats = new List<Material> ();
		templates = Obj ("Templates");
		Sound ();
		Obj ("PowerUpBouncyEffectObject").AddComponent<Bouncy> ().curveBounce = new AnimationCurve (new Keyframe (0, 0), new Keyframe (0.5f, 3), new Keyframe (1, 0));

		// ControllerScriptCS reads this start point in Awake as its ground y and centre-lane z.
		GameObject player = Obj ("Player", null, X0, 0, Z0);
		player.AddComponent<LevelSelection> ().level = track;
		InGameScriptCS game = player.AddComponent<InGameScriptCS> ();
		ControllerScriptCS ctl = player.AddComponent<ControllerScriptCS> ();
		PowerupsMainControllerCS pu = player.AddComponent<PowerupsMainControllerCS> ();
		player.AddComponent<SwipeControlsCS> ();
		PatchesRandomizerCS pr = player.AddComponent<PatchesRandomizerCS> ();
		ElementsGeneratorCS eg = player.AddComponent<ElementsGeneratorCS> ();
		player.AddComponent<Car> ();
		GameObject fx = Obj ("ParticlesGroup", player);
		Particles ("PeanutParticle", fx);
		particleManager pm = ctl.hParticleManager = fx.AddComponent<particleManager> ();
		// Cartoon_Track is set here. ControllerScriptCS only plays splashes when the selected
		// level equals it.
		pm.currentLevel = LevelSelection.levelName.Cartoon_Track;
		pm.pos_WaterSplashParticle = Obj ("SplashPoint", fx, 10, 0, 0).transform;
		pm.boomSplash = Particles ("BoomSplash", fx);
		// Held active under an inactive holder, as a prefab is: their copies come out active.
		GameObject splashes = Obj ("Splashes", templates);
		splashes.SetActive (false);
		pm.waterSplash = Particles ("WaterSplash", splashes).gameObject;
		pm.vibrate_Water = Particles ("VibrateWater", splashes).gameObject;
		pm.Water_Drop = Particles ("WaterDrop", splashes).gameObject;
		GameObject mesh = Obj ("PlayerMesh", Obj ("PlayerRotation", player));
		GameObject body = Obj ("Prisoner(MecAnim)", mesh);
		body.AddComponent<SkinnedMeshRenderer> ();
		GameObject chest = Obj ("chest_sjnt", Obj ("spin02_sjnt", Obj ("spin01_sjnt", Obj ("root_cjnt", body))));
		// Only track 2 gets this second, active PeanutParticle on the chest bone.
		if (t == 2)
			Particles ("PeanutParticle", chest, true);
		ctl.fSpeed = 200;
		ctl.fLaneWidth = W;
		ctl.Scooter = Mesh ("Scooter", mesh, 0, -2).gameObject;
		ctl.Scooter.AddComponent<ScooterRotate> ();
		ctl.Shoes = Mesh ("Shoes", mesh).gameObject;
		// The shield is built with its renderer disabled.
		pu.ShieldCover = Mesh ("Shield", player, 0, 10, 0, false);

		// The colliders are not children of Player. ControllerScriptCS records their offsets from
		// the player in Start (front +8 in x and +10 in y) and reapplies them every frame.
		GameObject front = Obj ("PlayerFrontCollider", null, X0 + 8, 10, Z0);
		front.layer = 17;
		// Height 20 at y 10 spans 0 to 20. Ducking halves it to 0 to 10.
		BoxCollider frontBox = Box (front, 6, 20, 12);
		front.AddComponent<PlayerFrontColliderScriptCS> ();
		GameObject sides = Obj ("PlayerSidesCollider", null, X0, 10, Z0);
		Box (sides, 10, 20, 16);
		sides.AddComponent<PlayerSidesColliderScriptCS> ();
		GameObject first = Obj ("PlayerFallingFirstCollider", null, X0 + 4, 0.5f, Z0);
		// Scale (11, 11, 4) on a unit box gives an 11 by 11 by 4 volume centred at y 0.5.
		first.transform.localScale = new Vector3 (11, 11, 4);
		Box (first, 1, 1, 1);
		first.AddComponent<PlayerFallingFirstColliderCS> ();

		// The camera starts 60 behind the player in x. CameraControllerCS keeps that gap once the
		// intro ends.
		Camera cam = Cam ("Main Camera", X0 - 60, 30, -200, 60);
		cam.gameObject.tag = "MainCamera";
		cam.gameObject.AddComponent<Animator> ();
		cam.gameObject.AddComponent<CameraControllerCS> ().fIntroTime = 1.5f;
		// A child of the camera, 20 in front of it.
		game.LoadingScreen = Mesh ("LoadingScreen", cam.gameObject, 0, 0, 20).gameObject;

		// Obstacles: a low fence over all lanes (jump), a high bar (duck), crates, gaps, wires, electricians, cars.
		List<GameObject> obs = L (Obstacle ("Barrier", "block", true, 0, 10, 100, 8, 2), Obstacle ("Bar", "block", false, 12, 28, 24, 8, 2), Crate ("Crate", 3));
		if (t < 2) {
			// Gap spans y -10 to 0, below the ground, 40 long along the run.
			obs.Add (Obstacle ("Gap", "FallDownObject", false, -10, 10, 28, 40, 3));
			obs.Add (Wire (Obstacle ("ElectricWire", "Untagged", false, 0, 4, 28, 6, 3)));
		}
		if (t == 0) {
			// Only track 0 has the electrician: three x positions, the three lanes, and three y
			// rotations.
			GameObject man = Obstacle ("Electrician", "Untagged", false, 0, 40, 16, 10, 2);
			man.AddComponent<Animator> ();
			Random_set_Position r = man.AddComponent<Random_set_Position> ();
			r.Obstacle = Random_set_Position.Obstacles.Eletrician;
			r.Xvalue = new float[] { 550, 750, 950 };
			r.Zvalue = Lanes ();
			r.YRotation = new float[] { 200, 90, 230 };
			obs.Add (man);
		}
		if (t == 2)
			obs.Add (Obstacle ("Car", "Car", false, 0, 20, 24, 30, 4));
		// The array keeps the insertion order, so its length differs by track.
		eg.obstacles = obs.ToArray ();
		eg.peanut = Pickup ("Peanut", PowerupsMainControllerCS.PowerUps.Currency, 8);
		eg.gift = Pickup ("Gift", PowerupsMainControllerCS.PowerUps.Gift_Peanut, 10);
		eg.powerups = new[] { Pickup ("TwoxPickup", PowerupsMainControllerCS.PowerUps.Two_x, 10), Pickup ("WirePickup", PowerupsMainControllerCS.PowerUps.Wire_Into_RubberWire, 10),
			Pickup ("ShoesPickup", PowerupsMainControllerCS.PowerUps.Rubber_Shoes, 10), Pickup ("ScooterPickup", PowerupsMainControllerCS.PowerUps.Scooter, 10) };

		GameObject[] patches = new GameObject[4];
		for (int i = 0; i < 4; i++)
			Mesh ("Ground", patches [i] = Obj ("Patch" + (i + 1), null, i == 0 ? 0 : 7000, i == 0 ? 0 : -5000, 0), Len / 2, -1).transform.localScale = new Vector3 (Len, 2, 110);
		pr.patches = patches;
		pr.fPatchLength = Len;
		GameObject p3 = patches [2];
		PatchMeshRender cave = p3.AddComponent<PatchMeshRender> ();
		cave.meshesList = L (p3.GetComponentInChildren<MeshRenderer> ());
		GameObject section = Obj ("Cave", p3);
		// The cave section on Patch3 runs from x 350 to 650 in the middle lane.
		Obj ("Start", section, 350, 0, Z0);
		Obj ("End", section, 650, 0, Z0);
		cave.caveTransformList = L (section.transform);
		// The cave rock is built active and parked at (-1000, -1000, -1000).
		GameObject rock = Obstacle ("CaveRock", "block", false, 0, 10, 20, 8, 1, true);
		rock.transform.position = new Vector3 (-1000, -1000, -1000);
		cave.caveObstacles = L (rock);
		cave.CaveObstacleGroup = Obj ("CaveObstacleGroup");
		cave.cameraGameObject = cam.gameObject;
		MeshRenderer fall = Mesh ("Waterfall", patches [1], 500, 40, 60);
		WaterFall_Shader wf = fall.gameObject.AddComponent<WaterFall_Shader> ();
		wf.patchCS = pr;
		wf.gameCS = game;
		wf.player = player.transform;
		wf.currentMat = fall.material;
		wf.MaximumDistance = 400;
		// The river on Patch4 lies at y -2 and is scaled to the full patch length.
		MeshRenderer river = Mesh ("River", patches [3], Len / 2, -2, 60);
		river.transform.localScale = new Vector3 (Len, 1, 30);
		river.gameObject.AddComponent<OffsetMovement> ().speed = 1;

		GameObject hud = Obj ("HUDMainGroup", null, 0, 0, 4800);
		// The camera shares HUDMainGroup's point, so children with larger z sit in front of it.
		// HUDGroup ends up at z 4950 and the meters at 4968.
		Camera hudCam = Cam ("HUDCamera", 0, 0, 4800, 120);
		hudCam.transform.parent = hud.transform;
		GameObject where = Obj ("WhereToSetPos", hud, 45, 0, 168);
		// HUDGroup starts 1000 up, outside the size-120 view centred on y 0.
		GameObject group = Obj ("HUDGroup", hud, 0, 1000, 150);
		HUDControllerCS hc = group.AddComponent<HUDControllerCS> ();
		hc.ScoreText = Text ("ScoreText", Obj ("HUDScoreGroup", group, -45, 105), 0, 0, "0");
		GameObject money = Obj ("HUDCurrencyGroup", group, -45, 90);
		hc.PeanutsText = Text ("PeanutsText", money, 0, 0, "0");
		Art ("PeanutIcon", money, -15).gameObject.AddComponent<woble> ();
		GameObject pause = Obj ("HUDPause", group, 55, 105);
		Box (pause, 14, 14, 2);
		Art ("Glow", pause, 0, 0, 1).gameObject.AddComponent<Animations_Prefab> ().Curve = new AnimationCurve (new Keyframe (0, 0.8f), new Keyframe (0.5f, 1), new Keyframe (1, 0.8f));
		foreach (string m in new[] { "Twox", "Wire_Rubber", "Shoes", "Scooter" })
			Art ("Bar", Obj ("HUD_PU_Meter_Bar_Parent", Obj ("HUDPUMeter" + m, hud, 0, -100, 168)));
		GameObject counter = Obj ("PauseCounter", hud, 0, 0, 180);
		counter.AddComponent<TextMesh> ();
		Obj ("Shadow", counter).AddComponent<TextMesh> ();
		// Inactive objects are missed by "tap" and listed as inactive by "where".
		counter.SetActive (false);
		GameObject gesture = Art ("Gesture", hud, 0, 0, 190).gameObject;
		gesture.SetActive (false);
		GameObject banner = Obj ("GiftBanner", hud, 5, 150, 200);
		Text ("Text", banner, 0, 0);
		banner.AddComponent<FontAnimationManager> ();
		pu.GiftStatus_Notifer = banner;
		setInScreen sis = Art ("TopBar", hud).gameObject.AddComponent<setInScreen> ();
		sis.myOrientation = setInScreen.orientation.top;
		sis.currCamera = hudCam;

		GameObject mg = Obj ("MenuGroup");
		mg.AddComponent<ImmersiveModeCS> ();
		MenuScriptCS ms = game.hMenuScriptCS = mg.AddComponent<MenuScriptCS> ();
		ms.hudPauseCounter = counter;
		ms.whereTosetPos = where;
		// The Forest track waits 6 before play starts; the others wait 2.
		ms.startDelay_GameTime = track == LevelSelection.levelName.Forest_Track ? 6 : 2;
		Mesh ("BlackBackground", mg, 0, 0, 5010, false);
		GameObject pb = Menu ("PauseMenu", mg);
		// The buttons sit 20 apart at y 30, 10, -10 and -30.
		Tap ("Button_Resume", pb, 0, 30);
		Tap ("Button_Restart", pb, 0, 10);
		Text ("SpriteFontObject", Tap ("Button_Sound", pb, 0, -10), 0, 0);
		Tap ("Button_Menu", pb, 0, -30);
		GameObject gb = Menu ("GameOver", mg);
		Tap ("Button_Menu", gb, -20, -30);
		Tap ("Button_Restart", gb, 20, -30);
		Text ("ScoreCounter", Obj ("Score", gb, 0, 40), 0, 0);
		Text ("PeanutsCounter", Obj ("Peanuts", gb, 0, 20), 0, 0);

		GameObject bend = Obj ("CurvedWorld");
		bend.AddComponent<CurvedWorld_GlobalController> ();
		PatchAnimationScript pa = game.hPatchAnimationScript = bend.AddComponent<PatchAnimationScript> ();
		pa.curve = bend;
		pa.minX = pa.minY = -3;
		pa.maxX = pa.maxY = 3;
		// The list is handed over by reference. Obstacles made later, such as the highway's
		// tutorial ones, still add their materials to it.
		pa.ObstacleMaterials = mats;
		pa.FrontCollider = frontBox;

		// First-play hints; the highway's come from obstacles the trigger meets 150 ahead of the player.
		GameObject tc = Obj ("TutorialCollider", null, X0 + 154, 0.5f, Z0);
		// The trigger box is 10 by 30 by 20, centred 10 above its y 0.5.
		Box (tc, 10, 30, 20, 10, true);
		TutorialCollider tut = tc.AddComponent<TutorialCollider> ();
		GestureTutorialManager gm = tut.GestureManagerCS = Obj ("GestureTutorial").AddComponent<GestureTutorialManager> ();
		tut.FirstCollider = first.transform;
		tut.ControllCS = ctl;
		tut.levelSelectionCS = player.GetComponent<LevelSelection> ();
		gm.GestureGameObject = gesture;
		GameObject points = Obj ("TutorialPoints");
		// Gesture points at x 650 and 850 in the middle lane.
		Obj ("Point1", points, 650, 0, Z0);
		Obj ("Point2", points, 850, 0, Z0);
		gm.transformList = points.transform;
		gm.obstacleList = L<GameObject> ();
		if (t == 2)
			foreach (GameObject g in new[] { Obstacle ("TutorialBar", "block", false, 12, 28, 24, 8, 1, true), Crate ("TutorialCrate", 1, true) }) {
				// These tutorial obstacles are active but parked at x -5000.
				g.transform.position = new Vector3 (-5000, 0, 0);
				gm.obstacleList.Add (g);
			}
		if (t == 0) {
			// Track 0's tutorial wire is placed in Patch1 at x 600. It gets a renderer and a 6 by
			// 4 by 28 box centred at y 2, and Wire adds the hidden Rubber child.
			GameObject wire = Wire (Obj ("ElectricWire", patches [0], 600, 0, Z0));
			wire.AddComponent<MeshRenderer> ();
			Box (wire, 6, 4, 28, 2);
			tut.ElectricWire = wire;
		}

		if (t == 1) {
			// Only track 1 gets these four car meshes, all at (0, 0, -200) under
			// cars/Patch_1_cars.
			GameObject cars = Obj ("Patch_1_cars", Obj ("cars"));
			for (int i = 1; i <= 4; i++)
				Mesh ("Car_" + i, cars, 0, 0, -200);
		}
		GameObject clouds = Obj ("Clouds", null, 0, 150, 600);
		Art ("Cloud1", clouds, -500).gameObject.AddComponent<CloudMovement> ();
		Art ("Cloud2", clouds, -450, 20).gameObject.AddComponent<CloudMovement> ();
		Mesh ("Windmill", null, X0 + 400, 80, 150).gameObject.AddComponent<Rotate> ();
		GameObject fps = Obj ("FPS");
		fps.AddComponent<GUIText> ();
		fps.AddComponent<framespersecondCS> ();
		ShaderReplacement sr = Obj ("ShaderReplacement").AddComponent<ShaderReplacement> ();
		// Each of the four arrays gets its own new material on the same shader.
		sr.particleAdditive = new[] { Mat ("VacuumShaders/Curved World/Baked/Baked_Diffuse") };
		sr.particleAdditiveSoft = new[] { Mat ("VacuumShaders/Curved World/Baked/Baked_Diffuse") };
		sr.alphaBlended = new[] { Mat ("VacuumShaders/Curved World/Baked/Baked_Diffuse") };
		sr.waterBaked = new[] { Mat ("VacuumShaders/Curved World/Baked/Baked_Diffuse") };
	}
}
