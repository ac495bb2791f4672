/*
 * Holds one level's running counters (kills, hearts, coins, three gem colours, wizard allowance)
 * and drives the HUD, camera and click menus from them. Awake looks up labels and scene objects,
 * applies saved-player bonuses, refreshes the HUD and may show an ad. Each frame, Update refreshes
 * the FPS readout and, unless a radial menu is open, pans or zooms the camera and handles Escape
 * and Space. Clicks go through OnClick: first the speed, menu and camera buttons, then a ray cast
 * into the board that collects gems or opens an upgrade, tower-placement or gem menu. Other
 * components change the counters and then call UpdateStats, and call LevelOver when the level
 * ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rotorz.Tile;

public class Stats : MonoBehaviour {
	
	public int intKills;
	/// <summary>
	/// UpdateStats shows the failure screen and stops time once this reaches zero or below.
	/// </summary>
	public int intHearts = 10;
	public int intCoins;
	/// <summary>
	/// HandleTowers disables the wizard button below 1, SellTower gives one back when a wizard is
	/// sold, and PlayerDataLoad may add one at start.
	/// </summary>
	public int intWizardsAllowed = 1;
	
	public int intBlueDiamonds;
	public int intGreenDiamonds;
	public int intRedDiamonds;
	
	public int intLost;
	
	private dfPanel container;
	
	/// <summary>
	/// These labels are static, so every instance shares them and the last Awake to run sets them;
	/// UpdateStats writes to them.
	/// </summary>
	private static dfLabel lblHeart;
	private static dfLabel lblKills;
	private static dfLabel lblCoins;
	private static dfLabel lblBlue;
	private static dfLabel lblGreen;
	private static dfLabel lblRed;
	public AudioMaster am;
	
	public dfRadialMenu _radialMenu;
    public dfRadialMenu _radialPlayerMenu;
    public dfPanel _Upgradepanel;
	
	public dfGUIManager dfManager;
	
	public float fltDistance;
	public RaycastHit RayCastHitInfo;
	public Ray RayVector;
	
    public dfPanel _panel;
	public dfPanel _panelPlayers;
	public dfPanel _panelDiamonds;
	
	public UpgradePanelEvents upgradeScript;
	public PlaceTowerRadialMenu towerScript;
	
	public GameObject objGather;
	public GameObject[] objSpawn;
	public GameObject objHeart;
	
    public TileSystem tileSystem;
	public TileIndex ti;
	public TileData tile;
	
	public GameObject objPlayerMarker;
	
	public bool blnGathered;
	
    public dfButton btnCamera, btnPause, btnPlay, btnFast, btnMenu;
	public dfRadialMenu MainMenu, DiamondMenu;
	
	private static Dictionary<string, int> ix = new Dictionary<string, int>();
	
	/// <summary>
	/// ComputeScore compares intKills against this total to award stars.
	/// </summary>
	public int intTotalCreeps;
	
	public dfLabel lblEndScreen, lblTime, lblWave, lblWizard, lblFast;
	
	/// <summary>
	/// Set while the camera is being dragged or pinched, so that OnClick can swallow the click that
	/// ends a drag instead of treating it as a board tap.
	/// </summary>
	public bool blnCameraMoving;
	/// <summary>
	/// CorrectCamera clamps the camera's x to [fltWest, fltEast] and its z to [fltSouth, fltNorth];
	/// switching cameras shifts north and south by 5.
	/// </summary>
	public float fltNorth, fltSouth, fltEast, fltWest;
	
	public DiamondPanelEvents dpEvents;
	public Diamonds2PanelEvents dp2Events;
	/// <summary>
	/// lmCast filters the board ray cast in CastRayAndInteract; lmGems filters the gem sphere
	/// search in CheckForObjects.
	/// </summary>
	public LayerMask lmCast, lmGems;

	//Beat Stats
	public int intKnightCount, intKnightUpgraded;
	public int intDruidCount, intDruidUpgraded;
	public int intWizardCount, intWizardUpgraded;
	public int intDragonCount, intDragonUpgraded;
	
	public int intBlueGemsUsed, intGreenGemsUsed, intRedGemsUsed;
	/// <summary>
	/// blnNonStop is set by pressing fast within the first 7 seconds of the level and cleared by
	/// pause or play.
	/// </summary>
	public bool blnNonStop, blnKillMoreHalf, blnKillLessHalf;
	public bool blnVortexRed, blnVortexGreen, blnVortexBlue;
	//--------------
	
	public int intStars;
	/// <summary>
	/// Set by ComputeScore, and LevelOver checks it so that a level is scored only once.
	/// </summary>
	public bool blnScoreCompleted;
	
	public PlayerData pd;
	public AchievementTracking act;
	
	public Camera mainCamera1;
	public Camera mainCamera2;
	
    /// <summary>
    /// The order matters: container labels must be found before UpdateStats writes them, and pd and
    /// act must be found before PlayerDataLoad reads and ticks them.
    /// </summary>
    void Awake()
    {
		
		am = GameObject.Find("AudioManager").GetComponent<AudioMaster> ();
		container = GetComponent<dfPanel>();
		
		lblKills = container.Find("lblKills") as dfLabel;
		lblCoins = container.Find("lblCoins") as dfLabel;
		lblBlue = container.Find("lblBlue") as dfLabel;
		lblGreen = container.Find("lblGreen") as dfLabel;
		lblRed = container.Find("lblRed") as dfLabel;
		lblHeart = container.Find("lblHeart") as dfLabel;
		lblWave = container.Find("lblWave") as dfLabel;
		lblTime = container.Find("lblTime") as dfLabel;
		lblWizard = container.Find("lblWizard") as dfLabel;
		
		// Replaces any inspector value with the radial menu on the upgrade panel.
		_radialMenu = _Upgradepanel.GetComponent<dfRadialMenu>();
		
		lblEndScreen = container.Find("lblEndTitle") as dfLabel;
		dfManager = transform.root.GetComponent<dfGUIManager>();
		
		objHeart = GameObject.FindGameObjectWithTag("Heart");
		
		objSpawn = GameObject.FindGameObjectsWithTag("EnemySpawn");

		tileSystem = _radialPlayerMenu.GetComponent<PlaceTowerRadialMenu>().tileSystem;
		upgradeScript = _panel.GetComponent<UpgradePanelEvents>();
		towerScript = _panelPlayers.GetComponent<PlaceTowerRadialMenu>();
		act = GameObject.Find ("Achievements").GetComponent<AchievementTracking> ();
			
		objGather = GameObject.FindGameObjectWithTag("Gather");
		
		objPlayerMarker = GameObject.FindGameObjectWithTag("Marker");
		
		lblHeart.Text = intHearts.ToString();
		lblWizard.Text = intWizardsAllowed.ToString();
		
		dpEvents = GameObject.Find("Diamonds").GetComponent<DiamondPanelEvents>();
		dp2Events = DiamondMenu.GetComponent<Diamonds2PanelEvents>();
		
		pd = GameObject.Find("PlayerDataManager").GetComponent<PlayerData>();
		
		// Runs before UpdateStats so that bonus gems and coins appear on the first HUD refresh.
		PlayerDataLoad();
		
		UpdateStats();
		mainCamera2.enabled = false;
		mainCamera1.enabled = true;
		lblFps.IsVisible = false;
		// The integer overload gives 0 to 99. Rolls 31 to 65 (35 values) try ad 2 and then ad 1,
		// rolls 91 to 99 try 1 and then 2, and every other roll shows nothing. The Tutorial level
		// forces 0, so no ad appears there. Each ad actually shown adds 1 to pd.intAdRevenue.
		int intRoll = UnityEngine.Random.Range(0, 100);
		
		if(Application.loadedLevelName == "Tutorial") {
			intRoll = 0;
		}
		
		if(intRoll > 30 && intRoll < 66) {
			if(Appodeal.isLoaded(2)){
				Appodeal.show(2);
				pd.intAdRevenue += 1;
			} else if(Appodeal.isLoaded(1)) {
				Appodeal.show(1);
				pd.intAdRevenue += 1;
			}
		} else if (intRoll > 90) {
			if(Appodeal.isLoaded(1)) {
				Appodeal.show(1);
				pd.intAdRevenue += 1;
			} else if(Appodeal.isLoaded(2)){
				Appodeal.show(2);
				pd.intAdRevenue += 1;
			}
		}
    }
	
	public dfLabel lblFps;
	/// <summary>
	/// timeleft starts at 0, so the first FPS call reports at once; later reports come every
	/// updateInterval seconds of scaled time.
	/// </summary>
	public float updateInterval = 0.5F;
	private float accum = 0;
	private int frames = 0;
	private float timeleft;
	void FPS() {
		timeleft -= Time.deltaTime;
		// Adds one instantaneous rate per frame, which is averaged at report time. For example, 25
		// frames at deltaTime 0.02 with timeScale 1 give accum 1250 and frames 25, which shows
		// "50.00 FPS".
		accum += Time.timeScale/Time.deltaTime;
		++frames;
	
		if( timeleft <= 0.0 )
		{
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			
			lblFps.Text = format;
			
			// Below 10 shows red, 10 to under 30 shows yellow, and 30 or more shows green.
			if(fps < 10) {
				lblFps.Color = Color.red;
			} else if(fps < 30) {
				lblFps.Color = Color.yellow;
			} else {
				lblFps.Color = Color.green;
			}

			
			// Resets the window so that each report averages only the frames since the last one.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
	
	/// <summary>
	/// Applies the saved upgrades to this level's starting state and restores the achievement ticks
	/// already earned here.
	/// </summary>
	private void PlayerDataLoad() {
		if(pd.blnOneAdditionalWizard) {
			intWizardsAllowed ++;
		}
		
		if(pd.blnRandomGem) {
			// The integer Range excludes its top, so this gives 1, 2 or 3, and each gem flag adds
			// exactly one gem of a random colour (up to three gems in total).
			int intLocal = UnityEngine.Random.Range(1,4);
			
			switch(intLocal) {
			case 1:
				intBlueDiamonds ++;
				break;
			case 2:
				intGreenDiamonds ++;
				break;
			case 3:
				intRedDiamonds ++;
				break;
			}
		}
		
		if(pd.blnRandomGem2) {
			int intLocal = UnityEngine.Random.Range(1,4);
			
			switch(intLocal) {
			case 1:
				intBlueDiamonds ++;
				break;
			case 2:
				intGreenDiamonds ++;
				break;
			case 3:
				intRedDiamonds ++;
				break;
			}
		}
		
		if(pd.blnRandomGem3) {
			int intLocal = UnityEngine.Random.Range(1,4);
			
			switch(intLocal) {
			case 1:
				intBlueDiamonds ++;
				break;
			case 2:
				intGreenDiamonds ++;
				break;
			case 3:
				intRedDiamonds ++;
				break;
			}
		}
		
		if(pd.blnMoreGold) {
			intCoins += 30;
		}
		
		// Stops at the first record whose level name matches the loaded scene. With no match, no
		// checkbox is touched.
		for(int i = 0; i <= pd.lda.GetUpperBound(0); i ++) {
			if(Application.loadedLevelName == pd.lda[i].strLevel) {
				if(pd.lda[i].blnAchievement1) {
					act.achievementArray[0].cb.IsChecked = true;
				}
				if(pd.lda[i].blnAchievement2) {
					act.achievementArray[1].cb.IsChecked = true;
				}
				if(pd.lda[i].blnAchievement3) {
					act.achievementArray[2].cb.IsChecked = true;
				}
				break;
			}
		}
	}
	
    // Update is called once per frame
    void Update() {
		FPS();
		// While either radial menu is open, the camera, Escape and Space are all ignored; FPS
		// above still updates.
		if(_radialMenu.IsOpen || _radialPlayerMenu.IsOpen) {
			return;
		}
		
		MoveCamera();
		
		
		// GetKey is true on every frame the key is held, so this loads the menu as long as Escape
		// is down.
		if(Input.GetKey(KeyCode.Escape)) {
			Application.LoadLevel("MainMenu");
		}
		
		// GetKeyDown is true only on the frame the key goes down, so holding Space toggles pause once.
		if(Input.GetKeyDown(KeyCode.Space)) {
			// Any non-zero speed, including fast 1.25 to 2, pauses. Resuming always returns to 1,
			// so the previous fast speed is not restored.
			if(Time.timeScale != 0) {
				btnPause.Opacity = 0.45f;
				btnPlay.Opacity = 1f;
				btnFast.Opacity = 1f;
				Time.timeScale = 0f;
			} else {
				btnPause.Opacity = 1f;
				btnPlay.Opacity = 0.45f;
				btnFast.Opacity = 1f;
				Time.timeScale = 1f;
			}
			return;
		}
		
	}
	
	/// <summary>
	/// Kills and coins are zero-padded to three digits: 7 shows "007", 42 shows "042" and 150 shows
	/// "150".
	/// </summary>
	public void UpdateStats() {
		
        if (intKills < 10) {
            lblKills.Text = "00" + intKills.ToString();
        } else if (intKills < 100) {
            lblKills.Text = "0" + intKills.ToString();
        } else {
            lblKills.Text = intKills.ToString();
        }
		
        if (intCoins < 10) {
            lblCoins.Text = "00" + intCoins.ToString();
        } else if (intCoins < 100) {
            lblCoins.Text = "0" + intCoins.ToString();
        } else {
            lblCoins.Text = intCoins.ToString();
        }
		
		
		lblBlue.Text = intBlueDiamonds.ToString();
		lblGreen.Text = intGreenDiamonds.ToString();
		lblRed.Text = intRedDiamonds.ToString();
		
		lblHeart.Text = intHearts.ToString();
		lblWizard.Text = intWizardsAllowed.ToString();
		
		// Checked on every refresh, so any caller that lowers hearts to zero or below ends the
		// level here and freezes time.
		if(intHearts <= 0) {
			am.PlayLevelFailedSound();
			lblEndScreen.Text = "FAILURE!!!";
			lblEndScreen.Color = Color.red;
			lblEndScreen.IsVisible = true;
			lblEndScreen.Find("Next").Disable();
			Time.timeScale = 0f;
		}
	}
	
	/// <summary>
	/// The first call shows the end screen, scores and saves; ComputeScore sets blnScoreCompleted,
	/// so later calls do nothing.
	/// </summary>
	public void LevelOver() {
		if(!blnScoreCompleted) {
			lblHeart.Text = intHearts.ToString();
			lblEndScreen.IsVisible = true;
			
			ComputeScore();
			
			PlayerDataUpdate();
		}
	}
	
	private void PlayerDataUpdate() {
		
		act._panel.enabled = true;
		
		act.FinalScreenPosition();
		
		
		// Achievements must be calculated before the checkbox states are copied into pd below.
		act.CalculateAchievements();

		string strCurrentLevel = Application.loadedLevelName;
		int levelIndex = 0;
		
		for(int i = 0; i <= pd.lda.GetUpperBound(0); i ++) {
			if(pd.lda[i].strLevel == strCurrentLevel) {
				levelIndex = i;
				break;
			}
		}
		
		// Clearing a harder difficulty also marks the easier ones completed and raises their
		// stars. Mathf.Max keeps the best result: with 2 stars on hard and 3 already saved for
		// easy, easy stays 3 while medium and hard become at least 2.
		switch(pd.intDifficulty) {
		case 0:
			pd.lda[levelIndex].blnEasyCompleted = true;
			pd.lda[levelIndex].intEasyStars = Mathf.Max(intStars, pd.lda[levelIndex].intEasyStars);
			break;
		case 1:
			pd.lda[levelIndex].blnEasyCompleted = true;
			pd.lda[levelIndex].blnMediumCompleted = true;
			pd.lda[levelIndex].intMediumStars = Mathf.Max(intStars, pd.lda[levelIndex].intMediumStars);
			pd.lda[levelIndex].intEasyStars = Mathf.Max(intStars, pd.lda[levelIndex].intEasyStars);
			break;
		case 2:
			pd.lda[levelIndex].blnEasyCompleted = true;
			pd.lda[levelIndex].blnMediumCompleted = true;
			pd.lda[levelIndex].blnHardCompleted = true;
			pd.lda[levelIndex].intHardStars = Mathf.Max(intStars, pd.lda[levelIndex].intHardStars);
			pd.lda[levelIndex].intEasyStars = Mathf.Max(intStars, pd.lda[levelIndex].intEasyStars);
			pd.lda[levelIndex].intMediumStars = Mathf.Max(intStars, pd.lda[levelIndex].intMediumStars);
			break;
		}
		
		pd.lda[levelIndex].blnAchievement1 = act.achievementArray[0].cb.IsChecked;
		pd.lda[levelIndex].blnAchievement2 = act.achievementArray[1].cb.IsChecked;
		pd.lda[levelIndex].blnAchievement3 = act.achievementArray[2].cb.IsChecked;
		
		// Called last, after the level record holds this run's stars and achievements.
		pd.RecalcCurrency();
	}
	
	public bool blnSelling;
	/// <summary>
	/// Early returns run in order: selling mode ignores clicks, the end of a camera drag is
	/// swallowed, and an open main menu is closed by any click, which resumes at 1x. Only after
	/// these come the buttons and the board.
	/// </summary>
	private void OnClick(dfControl control, dfMouseEventArgs mouseEvent) {
		
		if(blnSelling) {
			return;
		}
		
		if(blnCameraMoving) { 
			// The drag flags are cleared only when no finger is left on the screen.
			if(Input.touchCount == 0) {
				blnCameraMoving = false;
				blnTouching = false;
			}
			return;
		}
		if(MainMenu.IsOpen) {
			MainMenu.Close();
			// The main menu is moved to (3,0) while closed and to zero when opened from btnMenu.
			MainMenu.transform.localPosition = new Vector2(3,0);
			btnPause.Opacity = 1;
			btnPlay.Opacity = 0.45f;
			btnFast.Opacity = 1;
			Time.timeScale = 1;
			return;
		}
		
		blnGathered = false;
		if(mouseEvent.Source == btnPause) {
			CloseAllMenus();
			am.PlayMenuNextSound();
			btnPause.Opacity = 0.45f;
			btnPlay.Opacity = 1;
			btnFast.Opacity = 1;
			Time.timeScale = 0;
			blnNonStop = false;
			return;
		}
		
		if(mouseEvent.Source == btnPlay) {
			am.PlayMenuNextSound();
			btnPause.Opacity = 1;
			btnPlay.Opacity = 0.45f;
			btnFast.Opacity = 1;
			Time.timeScale = 1;
			lblFast.Text = "x" + Time.timeScale;
			blnNonStop = false;
			return;
		}
		
		if(mouseEvent.Source == btnFast) {
			am.PlayMenuNextSound();
			btnPause.Opacity = 1;
			btnPlay.Opacity = 1;
			
			// Each press adds 0.25 from 1: 1, 1.25, 1.5, 1.75, 2. At 2 the range check fails, so
			// the speed stops there and the button dims. While paused (0) the check also fails and
			// the speed stays 0.
			if(Time.timeScale >= 1f && Time.timeScale <= 1.75f) {
				Time.timeScale += .25f;
			}
			
			if(Time.timeScale >= 2f) {
				btnFast.Opacity = 0.45f;
			}
			
			lblFast.Text = "x" + Time.timeScale;
			
			if(Time.timeSinceLevelLoad < 7f) {
				blnNonStop = true;
			}
			
			return;
		}
		
		if(mouseEvent.Source == btnMenu) {
			am.PlayMenuNewSound();
			CloseAllMenus();
			MainMenu.Open();
			btnPause.Opacity = 0.45f;
			btnPlay.Opacity = 1;
			btnFast.Opacity = 1;
			MainMenu.transform.localPosition = Vector2.zero;
			Time.timeScale = 0;
			
			return;
		}
		
		if(mouseEvent.Source == btnCamera) {
			// The second camera's bounds run 5 units further north and south, and switching back
			// removes the shift. There is no return here, so the same click continues to the pause
			// check and ray cast below.
			if(mainCamera1.enabled) {
				fltNorth += 5f;
				fltSouth += 5f;
				mainCamera1.enabled = false;
				mainCamera2.enabled = true;
			} else if(mainCamera2.enabled) {
				fltNorth -= 5f;
				fltSouth -= 5f;
				mainCamera2.enabled = false;
				mainCamera1.enabled = true;
			}
			SwitchCameraForFO();
		}
		
//		End Camera 
		
		if(Time.timeScale == 0) {
			return;
		}
		
		RayVector = Camera.main.ScreenPointToRay(mouseEvent.Position);
		// HitTest must land on this panel itself and not on another GUI control, and none of the
		// three menus may be open.
		if(dfManager.HitTest(mouseEvent.Position).gameObject == this.gameObject && !_radialMenu.IsOpen && !_radialPlayerMenu.IsOpen && !DiamondMenu.IsOpen) {
			CastRayAndInteract();
		}
		CloseAllMenus();
	}
	
	/// <summary>
	/// Besides closing each open menu, this clears the upgrade target, hides tower radii and parks
	/// the placement marker at the origin.
	/// </summary>
	private void CloseAllMenus() {
		if(_radialMenu.IsOpen) {
			upgradeScript.playerScript = null;
			_radialMenu.Close();
			ToggleRadius(false);
		}
		
		if(_radialPlayerMenu.IsOpen) {
			towerScript.blnMenuOn = false;
			_radialPlayerMenu.Close();
			ToggleRadius(false);
			objPlayerMarker.transform.position = Vector3.zero;
		}
		
		if(DiamondMenu.IsOpen) {
			DiamondMenu.Close();
		}
	}
	private void SwitchCameraForFO() {
		MonsterHealthSpawn mhsTemp = GameObject.Find("GUI").GetComponent<MonsterHealthSpawn>();
		
		mhsTemp.ResetFOCamera();
	}
	
	bool blnTouching;
	float fltTimeTouched;
	/// <summary>
	/// A single touch counts as a pan only when its per-frame movement is at least 0.25 pixels on
	/// both axes.
	/// </summary>
	Vector2 v2UntilSwipe = new Vector2(0.25f, 0.25f);
	public float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view when pinching.
	//As the title says, it moves the camera. Orthographics direction minus (-) on the axes
	void MoveCamera() {
		if(dpEvents.blnStopCamera) {
			return;
		}
		//keyboard and mouse
		if(Input.GetMouseButton(0)) {
			if(!blnTouching) {
				blnTouching = true;
				fltTimeTouched = Time.time;
				return;
			}
			if(blnTouching && Time.time < fltTimeTouched + 0.1f) {
				return;
			}
			Vector3 v3Temp = Camera.main.transform.position;
			Vector3 v3Trans = Vector3.zero;
			
			float moveHorizontal = Input.GetAxis ("Mouse X");
			float moveVertical = Input.GetAxis("Mouse Y");
			if(mainCamera1.enabled) {
				v3Trans = new Vector3(-moveHorizontal, 0, -moveVertical);
			} else if(mainCamera2.enabled) {
				v3Trans = new Vector3(moveHorizontal, 0, moveVertical);
			}
			
			Camera.main.transform.position += v3Trans;
			if(v3Temp != Camera.main.transform.position) {
				blnCameraMoving = true;
			}
			CorrectCamera ();
		} else
			// Otherwise, track one finger for panning.
			if (Input.touchCount == 1 && Mathf.Abs(Input.GetTouch(0).deltaPosition.x) >= v2UntilSwipe.x && Mathf.Abs(Input.GetTouch(0).deltaPosition.y) >= v2UntilSwipe.y)
		{
				if(!blnTouching) {
					blnTouching = true;
					fltTimeTouched = Time.time;
					return;
				}
				if(blnTouching && Time.time < fltTimeTouched + 0.1f) {
					return;
				}
				
			// The camera is at an angle, so the pan speed is hardcoded.
			float fPanSpeed = 0.001081F;	// Adjustable, maybe
			
			// Uses the Field of view to calculate these parameters
			float fAdjustedSpeed = Camera.main.fieldOfView * fPanSpeed;
			
			// Use the initial value, prevent camera from moving up
			float _fOriginalYPosition = Camera.main.transform.position.y;
			
			if( Input.GetTouch(0).phase == TouchPhase.Moved ) {
				// Panning the screen
				// delta position is the amount of the translation.
		    	Vector2 v2TouchDelta = Input.GetTouch (0).deltaPosition;
		    	// Translate works in the angled camera's local space and would change its height,
		    	// so the stored y is written back right after.
		    	Camera.main.transform.Translate(-v2TouchDelta.x * fAdjustedSpeed, -v2TouchDelta.y * fAdjustedSpeed, 0);
				
				// Set back to normal, prevent moving up
				Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, _fOriginalYPosition, Camera.main.transform.position.z);
				blnCameraMoving = true;
			}
			CorrectCamera ();
		}

		// If there are two touches on the device...
		else if (Input.touchCount == 2)
		{
			// Moving the fingers apart makes touchDeltaMag larger and the difference negative,
			// which zooms in. For example, distances 200 then 220 give -20 × 0.5 = -10 field of
			// view, which is then clamped to 50 to 87.
			blnCameraMoving = true;
		    // Store both touches.
		    Touch touchZero = Input.GetTouch(0);
		    Touch touchOne = Input.GetTouch(1);

		    // Find the position in the previous frame of each touch.
		    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
		    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

		    // Find the magnitude of the vector (the distance) between the touches in each frame.
		    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
		    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

		    // Find the difference in the distances between each frame.
		    float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

		    // ... change the field of view based on the change in distance between the touches.
		    Camera.main.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;

		    // Keep the field of view between 50 and 87.
		    Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 50f, 87f);
			
			CorrectCamera ();
		} else if(Input.GetAxis("Mouse ScrollWheel") > 0) {
			// The check comes before the 5-step, so the wheel can take the field of view from 50
			// to 45 or from 82 to 87.
			if(Camera.main.fieldOfView >= 50) {
				Camera.main.fieldOfView -= 5;
			}
		} else if (Input.GetAxis("Mouse ScrollWheel") < 0) {
			if(Camera.main.fieldOfView <= 82) {
				Camera.main.fieldOfView += 5;
			}
		}
		
		// Once no button or touch is held, the press and drag flags are cleared.
		if(!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0) && Input.touchCount == 0) {
			blnTouching = false;
			blnCameraMoving = false;
		}
	}

	/// <summary>
	/// Clamps each axis independently; for example, with fltWest -10 a camera at x -12 is moved to
	/// x -10 and its y and z are kept.
	/// </summary>
	void CorrectCamera() {
		if(Camera.main.transform.position.x < fltWest) {
			Camera.main.transform.position = new Vector3(fltWest, Camera.main.transform.position.y, Camera.main.transform.position.z);
		} else if(Camera.main.transform.position.x > fltEast) {
			Camera.main.transform.position = new Vector3(fltEast, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
		
		if(Camera.main.transform.position.z < fltSouth) {
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, fltSouth);
		} else if(Camera.main.transform.position.z > fltNorth) {
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, fltNorth);
		}
	}
	/// <summary>
	/// Every Player-tagged object must carry a Player component. An active radius is stopped first,
	/// then every radius is shown or hidden together.
	/// </summary>
	public void ToggleRadius(bool blnToggle) {
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Player");
		
		for(int i = 0; i <= gos.GetUpperBound(0); i ++) {
			
			Player p = gos[i].GetComponent<Player>();
			
			if(p.objRadius.activeSelf) {
				p.StopRadius();
			}
			
			p.objRadius.SetActive(blnToggle);
			p.blnShowRadius = blnToggle;
		}
	}
	/// <summary>
	/// Casts up to 100 units against lmCast. Gems within 3 units of the hit tile's centre are
	/// collected first and end the click. Otherwise a hit tower, or a tile holding one, opens the
	/// upgrade menu; empty terrain opens tower placement; a path with gems in stock opens the gem
	/// menu; and any other hit hides the radii.
	/// </summary>
	private void CastRayAndInteract() {
		if (Physics.Raycast(RayVector, out RayCastHitInfo, 100f, lmCast))
        {
			ti = tileSystem.ClosestTileIndexFromRay(RayVector);
			tile = tileSystem.GetTile(ti.row, ti.column);
			
			if(CheckForObjects(tileSystem.WorldPositionFromTileIndex(ti, true), 3)) {
				return;
			}
	        if (RayCastHitInfo.transform.tag.Equals("Player") && !_radialMenu.IsOpen)
	        {
				
				dfGUIManager guiManager = _panel.GetManager(); 
				//Player clicked on:
				Vector2 v2 = guiManager.ScreenToGui(Input.mousePosition); 
				
				// Centres the panel on the cursor: cursor (400,300) with size (200,200) places it
				// at (300,200).
				_panel.RelativePosition = v2 - _panel.Size * 0.5f;
				
				upgradeScript.playerScript = RayCastHitInfo.transform.GetComponent<Player> ();
				
				upgradeScript.playerScript.blnShowRadius = true;
				upgradeScript.playerScript.objRadius.SetActive(true);
				upgradeScript.ManageMenu();
				HandleUpgrades();
				_radialMenu.Open();
				_radialPlayerMenu.Close();
				return;
			} else if(tile != null) {
				if(tile.gameObject.tag.Equals("Player") && !_radialMenu.IsOpen && !DiamondMenu.IsOpen) {
					
					dfGUIManager guiManager = _panel.GetManager(); 
					//Player clicked on:
					Vector2 v2 = guiManager.ScreenToGui(Input.mousePosition); 
					
					_panel.RelativePosition = v2 - _panel.Size * 0.5f;
					
					upgradeScript.playerScript = tile.gameObject.transform.GetComponent<Player> ();
					
					upgradeScript.playerScript.blnShowRadius = true;
					upgradeScript.playerScript.objRadius.SetActive(true);
					upgradeScript.ManageMenu();
					HandleUpgrades();
					_radialMenu.Open();
					_radialPlayerMenu.Close();
					return;
				}
			}
			
			if (RayCastHitInfo.transform.tag.Equals("Terrain") && !_radialPlayerMenu.IsOpen && tile == null && !DiamondMenu.IsOpen)
			{
				
				GetMarker();
				
				ToggleRadius(true);
				
				dfGUIManager guiManager = _panelPlayers.GetManager();
				//Player clicked on:
				Vector2 v2 =  guiManager.ScreenToGui(Input.mousePosition);
				
				_panelPlayers.RelativePosition = v2 - _panelPlayers.Size * 0.5f;
				
				towerScript.ManageMenu();
				towerScript.blnMenuOn = true;
				HandleTowers();
				
				_radialPlayerMenu.Open();
				_radialMenu.Close();
				return;
			} else {
				if(RayCastHitInfo.transform.tag.Equals("Path") && !DiamondMenu.IsOpen && !_radialMenu.IsOpen && !_radialPlayerMenu.IsOpen) {
					ToggleRadius(false);
					// With no gems of any colour, clicking the path only hides radii.
					if((intBlueDiamonds + intGreenDiamonds + intRedDiamonds) <= 0) {
						return;
					}
					
				dfGUIManager guiManager = _panelDiamonds.GetManager();
					Vector2 v2 =  guiManager.ScreenToGui(Input.mousePosition);
					
					_panelDiamonds.RelativePosition = v2 - _panelDiamonds.Size * 0.5f;
					
					if(RayCastHitInfo.transform.tag.Equals("Path")) {
						GetMarker();
						dp2Events.GemEvent = Diamonds2PanelEvents.eventType.PathEvent;
					}
					
					// Each gem button is active only when that colour is in stock. Its label always
					// shows the count.
					dp2Events.lblBlue.Text = intBlueDiamonds.ToString();
					if(intBlueDiamonds > 0) {
						dp2Events.btnBlue.enabled = true;
					} else {
						dp2Events.btnBlue.enabled = false;
					}
					
					dp2Events.lblGreen.Text = intGreenDiamonds.ToString();
					if(intGreenDiamonds > 0) {
						dp2Events.btnGreen.enabled = true;
					} else {
						dp2Events.btnGreen.enabled = false;
					}
					
					dp2Events.lblRed.Text = intRedDiamonds.ToString();
					if(intRedDiamonds > 0) {
						dp2Events.btnRed.enabled = true;
					} else {
						dp2Events.btnRed.enabled = false;
					}
					
					DiamondMenu.Open();
					return;
				} else {
					ToggleRadius(false);
				}
			}
        }
	}
	
	/// <summary>
	/// The level-up cost is computed from 3 minus the remaining level-up points, that is, levels
	/// already bought. The sell price is 80% of the tower's total value rounded down, so 125 sells
	/// for 100.
	/// </summary>
	public void HandleUpgrades() {
		
		int intTemp = upgradeScript.CostOfAction((3 - upgradeScript.playerScript.intLevelUpPoints), UpgradePanelEvents.ActionType.LevelUp);
		
		upgradeScript.lblSell.Text = Mathf.FloorToInt(upgradeScript.playerScript.intTotalValue * 0.8f).ToString();
		
		//Checks for a Wizard before evaluating the Gems
		if(upgradeScript.playerScript.playerType == Player.PlayerType.Wizard) {
			// A wizard's gem button is re-enabled, then disabled again if no gems are held or its
			// intSum is above 2; for other towers the component is switched off.
			upgradeScript.btnDiamonds.enabled = true;
			if((intBlueDiamonds + intGreenDiamonds + intRedDiamonds) == 0) {
				upgradeScript.btnDiamonds.Disable();
			} else if(upgradeScript.playerScript.GetComponent<WizardSpells>().intSum > 2) {
				upgradeScript.btnDiamonds.Disable();
			} else {
				upgradeScript.btnDiamonds.Enable();
			}
		} else {
			upgradeScript.btnDiamonds.enabled = false;
		}
		
		// A cursed tower cannot level up.
		if(upgradeScript.playerScript.blnCursed) {
			upgradeScript.btnLevelUp.Disable();
		} else {
			if(upgradeScript.playerScript.intLevelUpPoints <= 0) {
				upgradeScript.lblCost.Text = "Max";
				upgradeScript.btnLevelUp.Disable();
			} else if(intCoins < intTemp){
				upgradeScript.lblCost.Text = intTemp.ToString ();
				upgradeScript.btnLevelUp.Disable();
			} else {
				upgradeScript.lblCost.Text = intTemp.ToString ();
				upgradeScript.btnLevelUp.Enable();
			}
		}
		
		// A doomed tower cannot be sold, and its price shows "XXX".
		if(!upgradeScript.playerScript.blnDoomed) {
			upgradeScript.btnSell.Enable();
		} else {
			upgradeScript.btnSell.Disable();
			upgradeScript.lblSell.Text = "XXX";
		}	
	}
	
	/// <summary>
	/// Each tower button is enabled only when coins are at least that tower's cost; the wizard
	/// button also needs an allowance of at least 1.
	/// </summary>
	public void HandleTowers() {
		// Cost of Actions
		
		// Cost of Dragon
		if(intCoins < towerScript.CostOfAction(Player.PlayerType.Dragon)) {
			(towerScript.btnDragon as dfButton).Disable();
		} else {
			(towerScript.btnDragon as dfButton).Enable();
		}
		
		// Cost of Druid
		if(intCoins < towerScript.CostOfAction(Player.PlayerType.Druid)) {
			(towerScript.btnDruid as dfButton).Disable();
		} else {
			(towerScript.btnDruid as dfButton).Enable();
		}
		
		// Cost of Wizard
		if(intWizardsAllowed < 1 || intCoins < towerScript.CostOfAction(Player.PlayerType.Wizard)) {
			(towerScript.btnWizard as dfButton).Disable();
		} else {
			(towerScript.btnWizard as dfButton).Enable();
		}
		
		// Cost of Knight
		if(intCoins < towerScript.CostOfAction(Player.PlayerType.Knight)) {
			(towerScript.btnKnight as dfButton).Disable();
		} else {
			(towerScript.btnKnight as dfButton).Enable();
		}
		
	}
	
	/// <summary>
	/// Snaps the placement marker to the centre of the tile under RayVector and leaves ti and tile
	/// pointing at that tile.
	/// </summary>
	void GetMarker() {
		ti = tileSystem.ClosestTileIndexFromRay(RayVector);
		tile = tileSystem.GetTile(ti.row, ti.column);
		objPlayerMarker.transform.position = tileSystem.WorldPositionFromTileIndex(ti.row, ti.column, true);
	}
	
	public void Losemarker() {
		objPlayerMarker.transform.position = Vector3.zero;
	}
	
	/// <summary>
	/// Each star test is separate. With 40 creeps, 33 kills earn 1 star, 37 earn 2 and 40 earn 3.
	/// The stars appear 0.75, 1.25 and 1.75 seconds later.
	/// </summary>
	void ComputeScore() {
		if(intKills > intTotalCreeps -8) {
			intStars ++;
			StartCoroutine(ActivateStar(.75f, (container.Find("Star1") as dfSprite), 1));
		}
		
		if(intKills > intTotalCreeps -4) {
			intStars ++;
			StartCoroutine(ActivateStar(1.25f, (container.Find("Star2") as dfSprite), 2));
		}
		
		if(intKills == intTotalCreeps) {
			intStars ++;
			StartCoroutine(ActivateStar(1.75f, (container.Find("Star3") as dfSprite), 3));
		}
				
		am.PlayLevelCompleteSound();
		blnScoreCompleted = true;
	}
	
	/// <summary>
	/// Waits, plays the sound chosen by intSound (1 to 3), then shows the star.
	/// </summary>
	System.Collections.IEnumerator ActivateStar(float fltWaitToActivate, dfSprite dfStar, int intSound) {
		yield return new WaitForSeconds(fltWaitToActivate);
		switch(intSound) {
		case 1:
			am.PlayStar1Sound();
			break;
		case 2:
			am.PlayStar2Sound();
			break;
		case 3:
			am.PlayStar3Sound();
			break;
		}
		dfStar.IsVisible = true;
	}
	
	/// <summary>
	/// Returns a wizard's allowance, erases the tower's tile and refreshes its neighbours so
	/// connected tiles redraw; no coins change here.
	/// </summary>
	public void SellTower(GameObject objTower) {
		Player pTower = objTower.GetComponent<Player>();
		
		if(pTower.playerType == Player.PlayerType.Wizard) {
			intWizardsAllowed ++;
		}
		
		ti = tileSystem.ClosestTileIndexFromWorld(objTower.transform.position);
		tileSystem.EraseTile(ti.row, ti.column);
		tileSystem.RefreshSurroundingTiles(ti.row, ti.column);
		am.PlaySellTower();
	}
	
	public void DisableGui() {
		container.IsVisible = false;
	}
	
	/// <summary>
	/// Every collider in the sphere on lmGems is hidden and counted as found, but only the three
	/// gem tags add to the counters. The HUD refresh and sound run once per collider, so two blue
	/// gems add 2 blue and refresh twice.
	/// </summary>
	public bool CheckForObjects(Vector3 v3pos, float fltGemRadius) {
		bool blnFound = false;
		Collider[] colliders;
		colliders = Physics.OverlapSphere(v3pos, fltGemRadius, lmGems);
		for(int i = 0; i <= colliders.GetUpperBound(0); i ++) {
			switch(colliders[i].tag) {
			case "BlueDiamond":
				intBlueDiamonds ++;
				break;
			case "RedDiamond":
				intRedDiamonds ++;
				break;
			case "GreenDiamond":
				intGreenDiamonds ++;
				break;
			}
			
			colliders[i].gameObject.SetActive(false);
			UpdateStats();
			am.PlayGems();
			
			blnFound = true;
			
		}
		
		return blnFound;
	}
	

}
