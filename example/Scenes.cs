// The scenes Unity would load from its scene files, in build order: the objects the scripts find by
// name or tag, and the fields the inspector would fill, with blank art and plain numbers.
using System.Collections.Generic;
using Pathfinding;
using Rotorz.Tile;
using UnityEngine;
using static Build;

/// <summary>
/// Builds each scene's objects in code when Engine loads it. Prefab, Go, Ctl, Button, Label, Box,
/// Audio, Camera, Gui and Set come from the statically imported Build class. In Go and Prefab, the
/// trailing strings are a tag and then a layer name, and the LayerMask.GetMask calls in Level
/// select by those layer names. Host.Shown finds a control by name and returns the first shown
/// match, so names that repeat inside one scene can clash.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Register makes its calls in this same order, so a scene's position here matches its
	/// registration order. For example, CakeWalk is 5.
	/// </summary>
	public static readonly string[] arrNames = { "Splash", "MainMenu", "StoryBoard", "Ads", "Tutorial", "CakeWalk", "Level2" };

	/// <summary>
	/// Each name is paired with a builder that runs only when that scene loads. Host.Start calls
	/// this only while SceneIndex("Splash") is negative, which keeps a second Start from
	/// registering the scenes twice.
	/// </summary>
	public static void Register () {
		Engine.RegisterScene ("Splash", Splash);
		Engine.RegisterScene ("MainMenu", MainMenu);
		Engine.RegisterScene ("StoryBoard", StoryBoard);
		Engine.RegisterScene ("Ads", Ads);
		// The three level scenes share one builder. The flags pick the variant: (true, false) is
		// the tutorial, (false, false) is CakeWalk and (false, true) is Level2.
		Engine.RegisterScene ("Tutorial", () => Level (true, false));
		Engine.RegisterScene ("CakeWalk", () => Level (false, false));
		Engine.RegisterScene ("Level2", () => Level (false, true));
	}

	/// <summary>The first object of every scene: it makes the AudioManager, PlayerDataManager and Music once.</summary>
	static void Persistent () {
		// Audio gives the prefab an audio source before AudioMaster is added and handed its clips
		// by Clips.
		GameObject objAudio = Prefab ("AudioManager");
		Audio (objAudio);
		Clips (objAudio.AddComponent<AudioMaster>());

		GameObject objData = Prefab ("PlayerDataManager");
		PlayerData pd = objData.AddComponent<PlayerData>();
		// 5 is CakeWalk's position in arrNames.
		pd.intLevelToLoad = 5;
		// The entries name only CakeWalk and Level2, not the Tutorial. The same two names appear
		// as unlock levels in the almanac rows of MainMenu.
		pd.lda = new[] { new PlayerData.LevelDataArray { strLevel = "CakeWalk" }, new PlayerData.LevelDataArray { strLevel = "Level2" } };

		GameObject objMusic = Prefab ("Music");
		Audio (objMusic, "Music");
		objMusic.AddComponent<MusicManager>();

		// Each scene builder calls Persistent first, so these three templates are built again for
		// every scene. CreatePersistentObjects is handed all three.
		Go ("CreatePersistentObjects").AddComponent<CreatePersistentObjects>().objToCreate = new[] { objAudio, objData, objMusic };
	}

	/// <summary>A screen's start: the persistent objects, a camera and a full-screen panel under the GUI root.</summary>
	static dfPanel ScreenPanel (string strPanel) {
		// Serves Splash, StoryBoard and Ads. MainMenu builds its own start, because its camera
		// carries extra components and its panels do not fill the screen.
		Persistent ();
		Camera ("Main Camera", 0, 10, 0, 60);
		// The panel covers the whole 1280 by 720 screen that every other control position in this
		// file is laid out on.
		return Ctl<dfPanel> (strPanel, Gui (), 0, 0, 1280, 720);
	}

	static void Splash () {
		dfPanel pnl = ScreenPanel ("SplashPanel");
		// Audio on the panel itself gives StartGame a source for soundToPlay, while SplashMusic
		// gets a separate object and source.
		StartGame sg = pnl.gameObject.AddComponent<StartGame>();
		Audio (pnl.gameObject);
		sg.soundToPlay = new AudioClip ("SplashStart");
		sg.asStart = Audio (Go ("SplashMusic"), "SplashMusic");
		Label ("lblTitle", pnl, 540, 200, "Tap to start");
		dfSprite sprTap = Ctl<dfSprite> ("TapHint", pnl, 540, 400, 200, 40);
		// The hint starts inactive so that the WaitToActivate entry below has something to switch
		// on after 1.5 seconds.
		sprTap.gameObject.SetActive (false);
		// Loading is parented to the GUI manager rather than to the splash panel.
		sg.sprLoading = Ctl<dfSprite> ("Loading", pnl.GetManager (), 540, 600, 200, 40, null, false);
		WaitToActivate wta = Go ("WaitToActivate").AddComponent<WaitToActivate>();
		wta.obj = new[] { new WaitToActivate.ObjToActivateArray { objToActivate = sprTap.gameObject, fltWaitToActivate = 1.5f } };
	}

	static void MainMenu () {
		Persistent ();
		Camera cam = Camera ("Main Camera", 0, 10, 0, 60);
		cam.gameObject.AddComponent<CameraScript>();
		// This is the only TakeAScreenShot built in any scene here, so Host's shot command has an
		// effect only in the main menu.
		cam.gameObject.AddComponent<TakeAScreenShot>();
		GameObject objTitle = Go ("TitleArt");
		objTitle.AddComponent<Animator>();
		// The title's Animator is added first, so DelayAnimation finds one on the same object.
		objTitle.AddComponent<DelayAnimation>().fltDelay = 1f;
		dfGUIManager gui = Gui ();

		dfPanel pnlMain = Ctl<dfPanel> ("MainPanel", gui, 0, 0, 1280, 120);
		dfButton btnRate = Button ("RateMe", pnlMain, 20, 20, "Rate me", false);
		btnRate.gameObject.AddComponent<RateMe>();
		Share share = Button ("Share", pnlMain, 140, 20).gameObject.AddComponent<Share>();
		// Share's ShopEvents sits on a separate Shop object rather than on the button.
		share.se = Go ("Shop").AddComponent<ShopEvents>();

		dfPanel pnlCredits = Ctl<dfPanel> ("CreditsPanel", gui, 0, 130, 400, 200);
		CreditPanelEvents cpe = pnlCredits.gameObject.AddComponent<CreditPanelEvents>();
		// The credits and almanac panels both use CreditPanelEvents with the same main panel, and
		// each gets its own home button.
		cpe.panelMain = pnlMain;
		cpe.btnHome = Button ("Home", pnlCredits, 20, 140);
		Button ("CreditsLink", pnlCredits, 20, 20, "Visit us").gameObject.AddComponent<CreditsEvents>().url = "https://example.com/credits";

		dfPanel pnlAlmanac = Ctl<dfPanel> ("AlmanacPanel", gui, 420, 130, 440, 300);
		Button ("Previous", pnlAlmanac, 20, 240);
		Button ("Next", pnlAlmanac, 320, 240);
		CreditPanelEvents cpeAlmanac = pnlAlmanac.gameObject.AddComponent<CreditPanelEvents>();
		cpeAlmanac.panelMain = pnlMain;
		// The button is named AlmanacHome rather than Home so that Host's first-match lookup by
		// name can tell it from the credits' Home.
		cpeAlmanac.btnHome = Button ("AlmanacHome", pnlAlmanac, 170, 240, "Home");
		Label ("lblName", pnlAlmanac, 20, 20);
		Ctl<dfLabel> ("lblDescription", pnlAlmanac, 20, 60, 400, 60, "");
		AlmanacPanelEvents ape = pnlAlmanac.gameObject.AddComponent<AlmanacPanelEvents>();
		GameObject objMaster = Go ("AlmanacModels");
		ape.objMaster = objMaster;
		ape.objLocked = Go ("LockedModel", objMaster);
		ape.objLocked.SetActive (false);
		// Each row holds a creature name, a description and an unlock level. Only Ghost and
		// Destroyer name a level, and those names match the PlayerData lda entries.
		string[,] arrCreeps = { { "Skeleton", "Bones that walk.", "" }, { "Bat", "Steals your coins.", "" }, { "Ghost", "Fades in and out.", "CakeWalk" }, { "Destroyer", "Destroys a tower.", "Level2" } };
		List<AlmanacPanelEvents.ObjectArray> lstCreeps = new List<AlmanacPanelEvents.ObjectArray>();
		for (int i = 0; i < arrCreeps.GetLength (0); i++) {
			// Models are named creature plus Model, for example SkeletonModel, and sit under
			// AlmanacModels. Like LockedModel, each starts inactive.
			GameObject objModel = Go (arrCreeps[i, 0] + "Model", objMaster);
			objModel.SetActive (false);
			lstCreeps.Add (new AlmanacPanelEvents.ObjectArray { objObject = objModel, strName = arrCreeps[i, 0], strDescription = arrCreeps[i, 1], strUnlockLevel = arrCreeps[i, 2] });
		}
		ape.objArray = lstCreeps.ToArray ();

		dfPanel pnlSettings = Ctl<dfPanel> ("SettingsPanel", gui, 880, 130, 400, 300);
		dfSlider sldFps = Ctl<dfSlider> ("FPSSlider", pnlSettings, 20, 20, 300, 30);
		FPSManager fm = sldFps.gameObject.AddComponent<FPSManager>();
		fm.slider = sldFps;
		fm.slider.MinValue = 30;
		// The frame-rate slider runs from 30 to 60, so Host's slide command should use values in
		// that range.
		fm.slider.MaxValue = 60;
		fm.lblLabel = Label ("lblFPS", pnlSettings, 330, 20, "");
		dfCheckbox cb = Ctl<dfCheckbox> ("ShowFPS", pnlSettings, 20, 80, 200, 30);
		// The label is a child of the checkbox, offset 30 pixels to its right.
		Label ("lblShowFPS", cb, 30, 0, "Show frame rate");
		GameObject objShowMe = Go ("FPSCounter");
		objShowMe.SetActive (false);
		// FPSCounter starts inactive, and ShowOnChecked is the component handed it. Host's check
		// command sets IsChecked on ShowFPS to drive it.
		cb.gameObject.AddComponent<ShowOnChecked>().objShowMe = objShowMe;
	}

	static void StoryBoard () {
		dfPanel pnl = ScreenPanel ("StoryPanel");
		StoryBoard sb = pnl.gameObject.AddComponent<StoryBoard>();
		sb.lblStoryBoard = Ctl<dfLabel> ("lblStory", pnl, 100, 100, 1000, 100, "");
		// Previous starts hidden.
		sb.btnPrevious = Button ("Previous", pnl, 100, 600, null, false);
		sb.btnNext = Button ("Next", pnl, 1000, 600);
		// Done shares Next's position at 1000, 600 but is passed false, like Previous.
		sb.btnDone = Button ("Done", pnl, 1000, 600, null, false);
		string[] arrText = { "The wizards kept the alley safe.", "Then the creeps came from the dark.", "Hold the alley until dawn." };
		sb.sa = new StoryBoard.StoryArray[arrText.Length];
		for (int i = 0; i < arrText.Length; i++) {
			// Page art is numbered from 1, so page i pairs with Page(i + 1)Art. For example, the
			// first text gets Page1Art.
			sb.sa[i] = new StoryBoard.StoryArray { strStory = arrText[i], objStory = new[] { Go ("Page" + (i + 1) + "Art") } };
		}
	}

	static void Ads () {
		dfPanel pnl = ScreenPanel ("AdsPanel");
		Ads ads = pnl.gameObject.AddComponent<Ads>();
		// The Quit button is passed false like the other controls that start out of sight.
		ads.btnQuit = Button ("Quit", pnl, 1160, 20, null, false);
	}

	// ---- the level ----

	static GameObject Monster (string strName, Enemy.EnemyType et, float fltSpeed, int intCoins) {
		// The layer name Enemy is what the RisingGate's lmEnemy mask selects.
		GameObject go = Prefab (strName, "Enemy", "Enemy");
		Enemy e = go.AddComponent<Enemy>();
		e.fltSpeed = fltSpeed;
		e.et = et;
		e.fltWaitToInactivate = 1f;
		// Every monster gets the Hit to ResetHit pairing. The Squid later adds ReleaseInk to the
		// same Hit.
		go.AddComponent<Animator>().AddEvent ("Hit", "ResetHit");
		go.AddComponent<Seeker>();
		// intCoins is the loot count. The values passed run from 5 for most creeps to 30 for the
		// Level2 boss.
		go.AddComponent<LootSpawn>().intCoins = intCoins;
		return go;
	}

	static Destroyer DestroyerMonster (string strName, float fltSpeed, int intCoins, GameObject objMissile, float fltTimeToWait) {
		GameObject go = Monster (strName, Enemy.EnemyType.Destroyer, fltSpeed, intCoins);
		// Roar is paired with both Attack and EndRoar, in that order.
		go.GetComponent<Animator>().AddEvent ("Roar", "Attack");
		go.GetComponent<Animator>().AddEvent ("Roar", "EndRoar");
		Destroyer destroyer = go.AddComponent<Destroyer>();
		destroyer.objWeapon = objMissile;
		// The mouth child sits 1 up and 0.5 forward of the monster's origin.
		destroyer.objMouth = Go ("Mouth", go, 0, 1, 0.5f);
		destroyer.fltTimeToWait = fltTimeToWait;
		return destroyer;
	}

	static GameObject Effect (string strName, float fltLifetime = 1f) {
		GameObject go = Prefab (strName);
		go.AddComponent<ParticleSystem>();
		// The lifetime defaults to 1 second. Only Ink passes 2.
		go.AddComponent<CFX_AutoDestructShuriken>().fltLifetime = fltLifetime;
		return go;
	}

	static GameObject Tower (string strName, Player.PlayerType pt, float fltDamage, float fltDamage2, float fltDamage3, float fltRadius) {
		// The Player layer is one of the two layers in stats.lmCast.
		GameObject go = Prefab (strName, "Player", "Player");
		Box (go, 1.6f, 2f, 1.6f, false, 1f);
		Player p = go.AddComponent<Player>();
		p.playerType = pt;
		// Each tower gets three damage values and a radius. For example, the Knight gets 4, 6 and
		// 9 with a radius of 4.
		p.fltFullDamage = fltDamage;
		p.fltDamage2 = fltDamage2;
		p.fltDamage3 = fltDamage3;
		p.fltFullRadius = fltRadius;
		p.fltRadiusIncrease = 0.5f;
		p.fltWeaponIncrease = 0.2f;
		p.objRadius = Go ("Radius", go);
		// The Radius child starts inactive.
		p.objRadius.SetActive (false);
		return go;
	}

	/// <summary>
	/// The arguments are read as groups of four: creep prefab, target, count and health. Group i
	/// fills the fields suffixed i + 1. For example, 16 arguments fill objCreep1 through objCreep4.
	/// Integer division drops any arguments after the last full group. Counts are passed as ints
	/// and healths as float literals.
	/// </summary>
	static EnemyArray Wave (params object[] arrStreams) {
		EnemyArray ea = new EnemyArray ();
		for (int i = 0; i < arrStreams.Length / 4; i++) {
			object[] s = { arrStreams[i * 4], arrStreams[i * 4 + 1], arrStreams[i * 4 + 2], arrStreams[i * 4 + 3] };
			string n = (i + 1).ToString ();
			Set (ea, "objCreep" + n, s[0]);
			Set (ea, "objTarget" + n, s[1]);
			Set (ea, "intCreep" + n, s[2]);
			Set (ea, "fltHealth" + n, s[3]);
			// Every stream gets the same 2-second spawn time.
			Set (ea, "fltTimeToSpawn" + n, 2f);
		}
		return ea;
	}

	/// <summary>The level: CakeWalk, Level2 (StopNotReady, looping waves, the boss) or the Tutorial.</summary>
	static void Level (bool blnTutorial, bool blnLevel2) {
		Persistent ();
		// The tutorial uses a wider field of view, 84 instead of 70.
		float fltFov = blnTutorial ? 84 : 70;
		Camera cam1 = Camera ("Main Camera", 0, 20, 0, fltFov);
		// The second camera is built with false, unlike the main one. Stats and TutorialProgress
		// receive both.
		Camera cam2 = Camera ("Camera2", 0, 20, 0, fltFov, false);

		GameObject objTerrain = Go ("Terrain", null, 0, -0.5f, 0, "Terrain", "Terrain");
		Box (objTerrain, 40, 1, 26);
		// The path is 40 long on x and 2 wide on z at z 0. It runs from the spawner at x -19 to
		// the heart at x 19, and its object sits 0.05 above the terrain's.
		GameObject objPath = Go ("Path", null, 0, -0.45f, 0, "Path", "Terrain");
		Box (objPath, 40, 1, 2);
		GameObject objWater = Go ("Water", null, 0, -0.2f, -11);
		objWater.AddComponent<Renderer>();
		objWater.AddComponent<WaterFlow>();
		// 13 rows and 20 columns of size 2 give 26 by 40 units, the same sizes as the terrain box.
		// The tile system starts at x -20, z -13.
		TileSystem ts = Go ("TileSystem", null, -20, 0, -13).AddComponent<TileSystem>();
		ts.rows = 13;
		ts.columns = 20;
		ts.cellSize = 2;

		GameObject objHeart = Go ("Heart", null, 19, 0, 0, "Heart");
		// The exit sits off the path at z -8. The Ghost stream in the second wave targets it
		// instead of the heart.
		GameObject objExit = Go ("EndPoint", null, 19, 0, -8);
		Box (objExit, 2, 2, 2, true);
		objExit.AddComponent<EndPoint>();
		Go ("Gather", null, 0, 0, 0, "Gather");
		Go ("Marker", null, 0, 0, 0, "Marker");

		// gems on the ground, to be picked up
		GameObject[] arrGround = new GameObject[3];
		string[] arrColours = { "Blue", "Green", "Red" };
		for (int i = 0; i < 3; i++) {
			// The ground gems sit at x -9, -7 and -5 on z 6. Their layer, Gems, is the one
			// stats.lmGems selects.
			arrGround[i] = Go (arrColours[i] + "Diamond", null, -9 + 2 * i, 0, 6, arrColours[i] + "Diamond", "Gems");
			Box (arrGround[i], 0.5f, 0.5f, 0.5f, true);
		}

		// gems put on the path
		GameObject objBlueGem = Prefab ("BlueGemPath", "PathEvent", "PathGems");
		Box (objBlueGem, 0.5f, 0.5f, 0.5f, true);
		GameObject objRedGem = Prefab ("RedGemPath", "PathEvent", "PathGems");
		Box (objRedGem, 0.5f, 0.5f, 0.5f, true);
		GameObject objGreenGem = Prefab ("GreenGemPath", "PathEvent", "PathGems");
		Box (objGreenGem, 0.5f, 0.5f, 0.5f, true);
		EffectPathChaser epc = objGreenGem.AddComponent<EffectPathChaser>();

		GameObject objSpawner = Go ("EnemySpawner", null, -19, 0, 0);
		GameObject[] arrStart = new GameObject[4];
		// The first three spawn points fall within the path's 2-unit width. The fourth, at z 8,
		// lies off it.
		float[] arrZ = { 0, 0.6f, -0.6f, 8 };
		for (int i = 0; i < 4; i++) {
			// The spawn points are children of the spawner, and their order maps onto objStart1 to
			// objStart4 below.
			arrStart[i] = Go ("Spawn" + (i + 1), objSpawner, 0, 0, arrZ[i], "EnemySpawn");
		}

		// The vortex stands on the path at x 7. The Orc stream in the second wave targets it.
		GameObject objVortex = Go ("Vortex", null, 7, 0, 0);
		Vortex vortex = objVortex.AddComponent<Vortex>();
		vortex.fltHealth = 3;
		vortex.fltTimeToCheck = 0.5f;
		vortex.lm = LayerMask.GetMask ("PathGems");
		epc.objHeart = new[] { objVortex };

		GameObject objReverse = Go ("Reverse", null, 0, 0, 4);
		Box (objReverse, 1, 2, 1.5f, true);
		objReverse.AddComponent<Reverse>().fltTimeReversed = 2f;

		// The gate at x 13 lies between the vortex at x 7 and the heart at x 19.
		GameObject objGate = Go ("RisingGate", null, 13, 0.5f, 0);
		RisingGate gate = objGate.AddComponent<RisingGate>();
		Go ("CastPoint", objGate);
		gate.lmEnemy = LayerMask.GetMask ("Enemy");
		gate.fltDescSpeed = 0.5f;
		gate.fltWait = 3f;
		gate.fltInitialDelay = 1f;

		// ---- the GUI ----
		dfGUIManager gui = Gui ();
		gui.gameObject.AddComponent<MonsterHealthSpawn>();
		dfPanel pnlStats = Ctl<dfPanel> ("Stats", gui, 0, 0, 1280, 720);
		Stats stats = pnlStats.gameObject.AddComponent<Stats>();
		// The tutorial starts with 1000 coins and two gems of each colour. The other levels start
		// with 200 coins and no gems.
		stats.intCoins = blnTutorial ? 1000 : 200;
		if (blnTutorial) {
			stats.intBlueDiamonds = 2;
			stats.intGreenDiamonds = 2;
			stats.intRedDiamonds = 2;
		}
		// The stat labels are spaced 130 pixels apart, from x 10 to x 920.
		Label ("lblHeart", pnlStats, 10, 10);
		Label ("lblKills", pnlStats, 140, 10);
		Label ("lblCoins", pnlStats, 270, 10);
		Label ("lblBlue", pnlStats, 400, 10);
		Label ("lblGreen", pnlStats, 530, 10);
		Label ("lblRed", pnlStats, 660, 10);
		Label ("lblWave", pnlStats, 790, 10);
		Label ("lblWizard", pnlStats, 920, 10);
		dfButton btnTimer = Button ("Timer", pnlStats, 1050, 10, "");
		btnTimer.gameObject.AddComponent<TimerEvents>();
		Label ("lblTime", btnTimer, 0, 0, "");
		stats.lblFps = Label ("lblFps", pnlStats, 1160, 10);
		stats.btnPause = Button ("Pause", pnlStats, 10, 670);
		stats.btnPlay = Button ("Play", pnlStats, 120, 670);
		stats.btnFast = Button ("Fast", pnlStats, 230, 670);
		stats.lblFast = Label ("lblFast", pnlStats, 340, 675, "x1");
		stats.btnMenu = Button ("Menu", pnlStats, 1060, 670);
		stats.btnCamera = Button ("CameraSwitch", pnlStats, 1170, 670, "Camera");
		// The end title is passed false. Its Next button and three stars are its children, and the
		// stars sit at x 40, 150 and 260.
		dfLabel lblEnd = Ctl<dfLabel> ("lblEndTitle", pnlStats, 440, 200, 400, 60, "LEVEL COMPLETE", false);
		Button ("Next", lblEnd, 150, 260);
		for (int i = 1; i <= 3; i++) {
			Ctl<dfSprite> ("Star" + i, lblEnd, 40 + 110 * (i - 1), 80, 100, 100, null, false);
		}
		stats.mainCamera1 = cam1;
		stats.mainCamera2 = cam2;
		stats.fltWest = -10;
		stats.fltEast = 10;
		// The north and south bounds are ±6 and the east and west bounds are ±10.
		stats.fltSouth = -6;
		stats.fltNorth = 6;
		stats.lmCast = LayerMask.GetMask ("Terrain", "Player");
		stats.lmGems = LayerMask.GetMask ("Gems");

		// the build menu
		dfPanel pnlBuild = Ctl<dfPanel> ("BuildMenu", gui, 0, 0, 240, 120, null, false);
		dfRadialMenu rmBuild = pnlBuild.gameObject.AddComponent<dfRadialMenu>();
		PlaceTowerRadialMenu ptr = pnlBuild.gameObject.AddComponent<PlaceTowerRadialMenu>();
		ptr.tileSystem = ts;
		// The button texts 50, 60, 80 and 100 follow the order Knight, Druid, Dragon, Wizard.
		ptr.btnKnight = Button ("Knight", pnlBuild, 0, 0, "50");
		ptr.btnDruid = Button ("Druid", pnlBuild, 120, 0, "60");
		ptr.btnDragon = Button ("Dragon", pnlBuild, 0, 60, "80");
		ptr.btnWizard = Button ("Wizard", pnlBuild, 120, 60, "100");
		ptr.objKnight = Tower ("KnightTower", Player.PlayerType.Knight, 4, 6, 9, 4);
		// The sword is a child of the knight tower with its own KnightSword tag. It becomes the
		// Player's objWeapon.
		GameObject objSword = Go ("Sword", ptr.objKnight, 0, 0, 0, "KnightSword");
		Box (objSword, 0.6f, 1f, 0.6f, true, 0.5f);
		objSword.AddComponent<KnightSword>();
		ptr.objKnight.GetComponent<Player>().objWeapon = objSword;
		ptr.objDruid = Tower ("DruidTower", Player.PlayerType.Druid, 3, 5, 7, 4.5f);
		ptr.objDragon = Tower ("DragonTower", Player.PlayerType.Dragon, 2, 3, 4, 3.5f);
		// The dragon tower's weapon is a Breath child with a particle system and
		// PlayerSpecialEffect.
		GameObject objBreath = Go ("Breath", ptr.objDragon, 0, 0.5f, 0);
		objBreath.AddComponent<ParticleSystem>();
		objBreath.AddComponent<PlayerSpecialEffect>();
		ptr.objDragon.GetComponent<Player>().objWeapon = objBreath;
		ptr.objWizard = Tower ("WizardTower", Player.PlayerType.Wizard, 5, 8, 12, 5);
		ptr.objWizard.AddComponent<WizardSpells>();
		stats._radialPlayerMenu = rmBuild;
		stats._panelPlayers = pnlBuild;

		// the gem menu, which also holds the camera while pressed
		dfPanel pnlGems = Ctl<dfPanel> ("Diamonds", gui, 0, 0, 330, 60, null, false);
		dfRadialMenu rmGems = pnlGems.gameObject.AddComponent<dfRadialMenu>();
		// The gem panel carries both Diamonds2PanelEvents and DiamondPanelEvents. Only the first
		// is handed buttons, labels and the three path-gem prefabs.
		Diamonds2PanelEvents dp2 = pnlGems.gameObject.AddComponent<Diamonds2PanelEvents>();
		pnlGems.gameObject.AddComponent<DiamondPanelEvents>();
		dp2.btnBlue = Button ("BlueGem", pnlGems, 0, 10, "");
		dp2.btnGreen = Button ("GreenGem", pnlGems, 110, 10, "");
		dp2.btnRed = Button ("RedGem", pnlGems, 220, 10, "");
		dp2.lblBlue = Label ("lblBlueGem", dp2.btnBlue, 0, 0);
		dp2.lblGreen = Label ("lblGreenGem", dp2.btnGreen, 0, 0);
		dp2.lblRed = Label ("lblRedGem", dp2.btnRed, 0, 0);
		dp2.objBlueGem = objBlueGem;
		dp2.objGreenGem = objGreenGem;
		dp2.objRedGem = objRedGem;
		stats.DiamondMenu = rmGems;
		stats._panelDiamonds = pnlGems;

		// the confirm panel of a sale
		dfPanel pnlConfirm = Ctl<dfPanel> ("Confirm", gui, 540, 300, 200, 100, null, false);
		ConfirmEvents ce = pnlConfirm.gameObject.AddComponent<ConfirmEvents>();
		ce.pnlConfirm = pnlConfirm;
		// The Yes button is kept because the tutorial later hangs a sale callback on it.
		dfButton btnYes = Button ("Yes", pnlConfirm, 0, 50);
		Button ("No", pnlConfirm, 100, 50);

		// the upgrade menu
		dfPanel pnlUpgrade = Ctl<dfPanel> ("Upgrade", gui, 0, 0, 330, 120, null, false);
		pnlUpgrade.gameObject.AddComponent<dfRadialMenu>();
		UpgradePanelEvents upe = pnlUpgrade.gameObject.AddComponent<UpgradePanelEvents>();
		upe.btnLevelUp = Button ("LevelUp", pnlUpgrade, 0, 0, "Level up");
		upe.btnSell = Button ("Sell", pnlUpgrade, 110, 0);
		upe.btnDiamonds = Button ("Gems", pnlUpgrade, 220, 0);
		upe.btnQuit = Button ("Quit", pnlUpgrade, 110, 80, "X");
		Label ("lblCost", pnlUpgrade, 0, 45);
		Label ("lblSell", pnlUpgrade, 110, 45);
		upe._DiamondMenu = rmGems;
		upe._panelConfirm = pnlConfirm;
		// Each tower's level 3 cost is twice its level 2 cost, from 40 and 80 for the Knight up to
		// 70 and 140 for the Wizard.
		upe.MarketKnight = new UpgradePanelEvents.CostArray { intCostLvl2 = 40, intCostLvl3 = 80 };
		upe.MarketDruid = new UpgradePanelEvents.CostArray { intCostLvl2 = 50, intCostLvl3 = 100 };
		upe.MarketDragon = new UpgradePanelEvents.CostArray { intCostLvl2 = 60, intCostLvl3 = 120 };
		upe.MarketWizard = new UpgradePanelEvents.CostArray { intCostLvl2 = 70, intCostLvl3 = 140 };
		stats._Upgradepanel = pnlUpgrade;
		// Stats receives the upgrade panel in two fields.
		stats._panel = pnlUpgrade;

		// the pause menu
		dfPanel pnlMenu = Ctl<dfPanel> ("PauseMenu", gui, 440, 200, 400, 200, null, false);
		Label ("lblPaused", pnlMenu, 140, 80, "Paused");
		// The pause panel's radial menu goes into stats.MainMenu.
		stats.MainMenu = pnlMenu.gameObject.AddComponent<dfRadialMenu>();

		// the tutorial's panel wakes before the goals, as its Awake forces easy
		TutorialEvents te = blnTutorial ? TutorialPanel (gui) : null;

		// the goals
		dfPanel pnlGoals = Ctl<dfPanel> ("Achievements", gui, 340, 160, 600, 400);
		AchievementTracking act = pnlGoals.gameObject.AddComponent<AchievementTracking>();
		act._panel = pnlGoals;
		Label ("MainLabel", pnlGoals, 20, 10, "Goals");
		act.btnOK = Button ("OK", pnlGoals, 250, 340);
		// Level2 gets its own goal set. CakeWalk and the Tutorial share the other set.
		AchievementTracking.Achievement[] arrGoals = blnLevel2
			? new[] { AchievementTracking.Achievement.NoDruids, AchievementTracking.Achievement.Thrifty, AchievementTracking.Achievement.NonStop }
			: new[] { AchievementTracking.Achievement.NoGems, AchievementTracking.Achievement.FullHeart, AchievementTracking.Achievement.OnlyKnights };
		for (int i = 0; i < 3; i++) {
			// Checkboxes are named Goal1 to Goal3. Only the first is passed true as the last
			// argument.
			dfCheckbox cb = Ctl<dfCheckbox> ("Goal" + (i + 1), pnlGoals, 20, 60 + 60 * i, 560, 40, null, i == 0);
			Label ("lblGoal" + (i + 1), cb, 40, 0, "");
			// The code writes into achievementArray by index, so the array must already hold at
			// least three entries.
			act.achievementArray[i] = new AchievementTracking.AchievementArray { ach = arrGoals[i], cb = cb };
		}

		// ---- the monsters and their effects ----
		GameObject objFireball = Prefab ("Fireball");
		objFireball.AddComponent<DragonFire>();
		GameObject objExplode = Effect ("Explosion");
		GameObject objMissile = Prefab ("Missile");
		DestroyerWeapon dw = objMissile.AddComponent<DestroyerWeapon>();
		// Missiles fly at speed 8 and spawn the Explosion effect.
		dw.fltSpeed = 8;
		dw.objExplode = objExplode;
		GameObject objHeal = Effect ("HealEffect");
		GameObject objPuff = Effect ("GhostPuff");
		GameObject objInk = Effect ("Ink", 2f);

		GameObject objSkeleton = Monster ("Skeleton", Enemy.EnemyType.Skeleton, 2, 5);
		GameObject objOrc = Monster ("Orc", Enemy.EnemyType.Orc, 1.8f, 6);
		GameObject objZombie = Monster ("Zombie", Enemy.EnemyType.Zombie, 1.5f, 5);
		GameObject objShadow = Monster ("Shadow", Enemy.EnemyType.Shadow, 2, 5);
		GameObject objBat = Monster ("Bat", Enemy.EnemyType.Bat, 2.5f, 5);
		// The bat's stolen-coins child starts inactive, with steal time 2 and a cap of 10 coins.
		StealLoot sl = objBat.AddComponent<StealLoot>();
		sl.fltTimeToSteal = 2;
		sl.intMaxCoins = 10;
		sl.objStealLoot = Go ("StolenCoins", objBat);
		sl.objStealLoot.AddComponent<ParticleSystem>();
		sl.objStealLoot.SetActive (false);
		GameObject objWolf = Monster ("Wolf", Enemy.EnemyType.Wolf, 1, 5);
		SpeedChanger sc = objWolf.AddComponent<SpeedChanger>();
		sc.fltTimeToCheckSpeed = 0.5f;
		GameObject objGhost = Monster ("Ghost", Enemy.EnemyType.Ghost, 2, 6);
		Go ("hubert", objGhost).AddComponent<SkinnedMeshRenderer>();
		Ghost ghost = objGhost.AddComponent<Ghost>();
		ghost.fltTimeToWait = 2;
		ghost.objEffect = objPuff;
		GameObject objSquid = Monster ("Squid", Enemy.EnemyType.Squid, 2, 6);
		// The Hit animation's second event on the squid is ReleaseInk, which follows the ResetHit
		// added by Monster.
		objSquid.GetComponent<Animator>().AddEvent ("Hit", "ReleaseInk");
		SquidInk si = objSquid.AddComponent<SquidInk>();
		si.objInk = objInk;
		si.objReleasePoint = Go ("InkPoint", objSquid);
		si.fltMinSpeed = 1;
		GameObject objDragon = Monster ("Dragon", Enemy.EnemyType.Dragon, 1.5f, 8);
		// The Attack animation is paired with BeginAttack and then ResetAttack.
		objDragon.GetComponent<Animator>().AddEvent ("Attack", "BeginAttack");
		objDragon.GetComponent<Animator>().AddEvent ("Attack", "ResetAttack");
		Dragon dragon = objDragon.AddComponent<Dragon>();
		dragon.objDragonFire = objFireball;
		dragon.objDragonFirePoint = Go ("FirePoint", objDragon, 0, 1, 0.5f);
		dragon.fltRotationSpeed = 3;
		GameObject objDemon = Monster ("Demon", Enemy.EnemyType.Demon, 1.5f, 8);
		Demon demon = objDemon.AddComponent<Demon>();
		demon.objHealEffect = objHeal;
		demon.fltHealAmount = 1;
		GameObject objMummy = Monster ("Mummy", Enemy.EnemyType.Mummy, 1.5f, 7);
		objMummy.AddComponent<Mummy>();
		GameObject objTroll = Monster ("Troll", Enemy.EnemyType.Troll, 1.2f, 10);
		Troll troll = objTroll.AddComponent<Troll>();
		troll.fltWaitTimeForRegen = 1;
		troll.fltRegenAmount = 1;
		// The ordinary Destroyer has speed 1.2, gives 15 coins and waits 4.
		GameObject objDestroyer = DestroyerMonster ("Destroyer", 1.2f, 15, objMissile, 4).gameObject;
		GameObject objBoss = null;
		// The boss exists only in Level2. It has speed 1, gives 30 coins, waits 6 and takes 5
		// hearts.
		if (blnLevel2) {
			Destroyer boss = DestroyerMonster ("DestroyerBoss", 1, 30, objMissile, 6);
			boss.blnDaBoss = true;
			boss.blnNotFinal = true;
			objBoss = boss.gameObject;
			objBoss.GetComponent<Enemy>().blnBoss = true;
			objBoss.GetComponent<Enemy>().intTotalHeartsToTake = 5;
		}

		// ---- the spawner and its waves ----
		EnemySpawner es = objSpawner.AddComponent<EnemySpawner>();
		es.objStart1 = arrStart[0];
		es.objStart2 = arrStart[1];
		es.objStart3 = arrStart[2];
		es.objStart4 = arrStart[3];
		// The spawner's wait is 10, five times the 2 given to each stream.
		es.fltTimeToWait = 10;
		// The first wave is one stream of 3 skeletons with 10 health each. The other three waves
		// each have four streams with counts of 1 or 2.
		List<EnemyArray> lstWaves = new List<EnemyArray> {
			Wave (objSkeleton, objHeart, 3, 10f),
			Wave (objBat, objHeart, 1, 12f, objWolf, objHeart, 2, 10f, objOrc, objVortex, 2, 15f, objGhost, objExit, 1, 12f),
			Wave (objSquid, objHeart, 1, 15f, objDragon, objHeart, 1, 20f, objDemon, objHeart, 1, 15f, objMummy, objHeart, 1, 15f),
			Wave (objTroll, objHeart, 1, 25f, objZombie, objHeart, 1, 10f, objDestroyer, objHeart, 1, 40f, objShadow, objHeart, 1, 10f)
		};
		// Level2 appends the boss as a fifth wave with 100 health. It also turns on looping and
		// adds the 0.1 health and spawn-time modifiers.
		if (blnLevel2) {
			lstWaves.Add (Wave (objBoss, objHeart, 1, 100f));
			es.blnLooping = true;
			es.fltHealthModifier = 0.1f;
			es.fltTimeToSpawnModifer = 0.1f;
		}
		es.objEnemyArray = lstWaves.ToArray ();

		GameObject objPool = Go ("SpawnPool");
		CFX_SpawnSystem pool = objPool.AddComponent<CFX_SpawnSystem>();
		// The first 13 entries must be the 13 monster prefabs, because the loop below relies on
		// that index. The projectiles and effects follow them.
		List<GameObject> lstPool = new List<GameObject> { objSkeleton, objOrc, objZombie, objShadow, objBat, objWolf, objGhost, objSquid, objDragon, objDemon, objMummy, objTroll, objDestroyer,
			objFireball, objMissile, objExplode, objHeal, objPuff, objInk };
		if (objBoss != null) {
			lstPool.Add (objBoss);
		}
		pool.objectsToPreload = lstPool.ToArray ();
		pool.objectsToPreloadTimes = new int[lstPool.Count];
		for (int i = 0; i < lstPool.Count; i++) {
			// Entries below index 13 get 4 copies and the rest get 6. For example, the Destroyer
			// at index 12 gets 4, the Fireball at 13 gets 6, and the boss, appended at 19, gets 6.
			pool.objectsToPreloadTimes[i] = i < 13 ? 4 : 6;
		}
		Go ("PlayerList").AddComponent<PlayerList>();

		if (blnLevel2) {
			// Only Level2 builds the full-screen StopSprite and the StopPanel that StopNotReady
			// controls.
			dfSprite sprStop = Ctl<dfSprite> ("StopSprite", gui, 0, 0, 1280, 720);
			dfPanel pnlStop = Ctl<dfPanel> ("StopPanel", gui, 340, 160, 600, 400);
			StopNotReady snr = pnlStop.gameObject.AddComponent<StopNotReady>();
			snr._panel = pnlStop;
			Label ("lblStop", pnlStop, 20, 20, "Finish the level before on normal first.");
			snr.btnBack = Button ("Back", pnlStop, 100, 300);
			snr.btnHome = Button ("Home", pnlStop, 400, 300);
			snr.sprStop = sprStop.gameObject;
		}

		if (blnTutorial) {
			// te is non-null here because TutorialPanel ran under the same blnTutorial flag. The
			// tutorial's additions come last, after the goals and upgrade buttons they hook into
			// exist.
			te.achievementPanel = pnlGoals;
			Tutorial (gui, pnlGoals, act.btnOK, btnYes, upe.btnLevelUp, cam1, cam2, arrGround);
		}
	}

	/// <summary>The tutorial's panels and buttons on top of the level.</summary>
	static void Tutorial (dfGUIManager gui, dfPanel pnlGoals, dfButton btnOK, dfButton btnYes, dfButton btnLevelUp, Camera cam1, Camera cam2, GameObject[] arrGround) {
		// The step panel is passed false. The OK callback below is what is handed it.
		dfPanel pnlSteps = Ctl<dfPanel> ("TutorialSteps", gui, 900, 120, 360, 200, null, false);
		TutorialProgress tp = pnlSteps.gameObject.AddComponent<TutorialProgress>();
		tp.camera1 = cam1;
		tp.camera2 = cam2;
		tp.objBlueGem = arrGround[0];
		tp.objGreenGem = arrGround[1];
		tp.objRedGem = arrGround[2];
		TutorialProgress.TutorialEvent[] arrSteps = {
			TutorialProgress.TutorialEvent.MoveCamera, TutorialProgress.TutorialEvent.ZoomCamera, TutorialProgress.TutorialEvent.PickUpGems,
			TutorialProgress.TutorialEvent.PlaceDragon, TutorialProgress.TutorialEvent.PlaceDruid, TutorialProgress.TutorialEvent.PlaceKnight,
			TutorialProgress.TutorialEvent.PlaceWizard, TutorialProgress.TutorialEvent.PlaceWizardGems, TutorialProgress.TutorialEvent.UseGem,
			TutorialProgress.TutorialEvent.UpgradeTower, TutorialProgress.TutorialEvent.SellTower, TutorialProgress.TutorialEvent.BeginGame };
		tp.ta = new TutorialProgress.tutorialArray[arrSteps.Length];
		for (int i = 0; i < arrSteps.Length; i++) {
			// Each step sprite is named Step plus the event name, for example StepMoveCamera, and
			// is passed false.
			dfSprite spr = Ctl<dfSprite> ("Step" + arrSteps[i], pnlSteps, 0, 0, 360, 150, null, false);
			tp.ta[i] = new TutorialProgress.tutorialArray { tutPanel = spr, tutEvent = arrSteps[i] };
		}
		// The Begin button is a child of the last step's sprite, the one for BeginGame.
		TutorialPlayBeginEvents tpbBegin = Button ("Begin", tp.ta[arrSteps.Length - 1].tutPanel, 130, 100).gameObject.AddComponent<TutorialPlayBeginEvents>();
		tpbBegin.blnBeginGame = true;
		tpbBegin.tut = tp;

		TutorialPlayBeginEvents tpbOK = btnOK.gameObject.AddComponent<TutorialPlayBeginEvents>();
		tpbOK.blnShowTutorial = true;
		tpbOK.tutpanel = pnlSteps;
		// OK's callback disables the goals panel's MainLabel, which is found by name.
		tpbOK.labelToDisable = new[] { pnlGoals.Find ("MainLabel") as dfLabel };
		// The sale and upgrade buttons keep their own panel handling and also get a tutorial
		// callback that reports to TutorialProgress.
		TutorialPlayBeginEvents tpbSold = btnYes.gameObject.AddComponent<TutorialPlayBeginEvents>();
		tpbSold.blnTowerSold = true;
		tpbSold.tut = tp;
		TutorialPlayBeginEvents tpbUpgraded = btnLevelUp.gameObject.AddComponent<TutorialPlayBeginEvents>();
		tpbUpgraded.blnTowerUpgraded = true;
		tpbUpgraded.tut = tp;
	}

	/// <summary>The tutorial's intro pages, which the goals panel waits behind.</summary>
	static TutorialEvents TutorialPanel (dfGUIManager gui) {
		dfPanel pnlTutorial = Ctl<dfPanel> ("TutorialPanel", gui, 200, 100, 880, 520);
		TutorialEvents te = pnlTutorial.gameObject.AddComponent<TutorialEvents>();
		// The welcome page is shown first. The base panel and all four intro pages are passed
		// false.
		te.welcomePanel = Ctl<dfPanel> ("Welcome", pnlTutorial, 0, 0, 880, 520);
		Label ("lblWelcome", te.welcomePanel, 300, 100, "Welcome, apprentice.");
		te.btnTutorialReady = Button ("Ready", te.welcomePanel, 390, 400);
		te.basePanel = Ctl<dfPanel> ("TutorialBase", pnlTutorial, 0, 0, 880, 520, null, false);
		string[] arrPages = { "Monsters walk the path to your heart.", "Towers stop them: knights, druids, dragons and wizards.", "Gems help on the path or in a wizard.", "Goals earn you more." };
		te.panels = new dfPanel[arrPages.Length];
		for (int i = 0; i < arrPages.Length; i++) {
			// The intro pages are 400 high. That leaves the strip from 400 to 520 on the base
			// panel for the script label and the Back, Play and Next buttons.
			te.panels[i] = Ctl<dfPanel> ("Intro" + (i + 1), te.basePanel, 0, 0, 880, 400, null, false);
			Label ("lblIntro" + (i + 1), te.panels[i], 40, 40, arrPages[i]);
			te.panels[i].gameObject.AddComponent<TutorialPanelEvents>();
		}
		Label ("TutorialScript", te.basePanel, 40, 410, "");
		Ctl<dfSprite> ("LearnAbout", te.basePanel, 700, 410, 100, 40);
		te.btnNext = Button ("NextTut", te.basePanel, 760, 460, "Next");
		// Back starts hidden, while Next and Play do not.
		te.btnPrevious = Button ("BackTut", te.basePanel, 20, 460, "Back", false);
		te.btnPlayLevel = Button ("PlayLevel", te.basePanel, 390, 460, "Play");
		return te;
	}
}
