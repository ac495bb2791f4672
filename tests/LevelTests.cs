/*
 * Plays the CakeWalk and Level2 scenes through the host's text commands, then reads the results
 * back from Stats, PlayerData, the spawner, the towers and the controls that are shown. Each test
 * starts on a fresh host with empty PlayerPrefs and a fixed random seed, so the counts and timings
 * it asserts stay the same from run to run. The Level, Place and Spawn helpers in LevelTest close
 * the goals panel so time runs, build towers through the real build menu, and push single monsters
 * into a wave by reflection. The tests set perks, coins, hearts or tower flags directly before
 * acting, so that each one isolates a single rule.
 */
using Rotorz.Tile;
using UnityEngine;
using Xunit;

/// <summary>Level play on CakeWalk and Level2.</summary>
public class LevelTests : LevelTest {

	[Fact]
	public void LevelStartsWithTheHudTheShopsPerksRestoredGoalsAndTimeHeldUntilOk () {
		PlayerData pd = Get<PlayerData> ("PlayerDataManager");
		pd.blnMoreGold = true;
		pd.blnOneAdditionalWizard = true;
		pd.blnRandomGem = true;
		pd.lda[0].blnAchievement1 = true;
		// The perks and achievement are set before the load so the level reads them as it starts.
		// The hour of waiting that follows must leave time at 0, because the goals panel holds it
		// until OK.
		Run ("load CakeWalk", "wait 1");
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("230", Text ("lblCoins"));
		Assert.Equal ("2", Text ("lblWizard"));
		Assert.Equal ("10", Text ("lblHeart"));
		Assert.Equal ("000", Text ("lblKills"));
		Stats stats = Get<Stats> ("Stats");
		// The random-gem perk should give exactly one gem of some colour, so the check sums all
		// three counts rather than picking one.
		Assert.Equal (1, stats.intBlueDiamonds + stats.intGreenDiamonds + stats.intRedDiamonds);
		Assert.True ((Host.Shown ("Goal1") as dfCheckbox).IsChecked);
		Assert.Equal ("Finish the level with ten hearts", (Host.Shown ("Goal2") as dfCheckbox).Label.Text);
		Run ("click OK", "wait 0.2");
		Assert.Equal (1, Time.timeScale);
		Assert.Null (Host.Shown ("Achievements"));
	}

	[Fact]
	public void LockedLevelShowsTheStopPanelUntilTheLevelBeforeIsFinishedOnNormal () {
		Run ("load Level2");
		Assert.NotNull (Host.Shown ("StopPanel"));
		Assert.Null (Host.Shown ("Achievements"));
		Assert.Contains ("sound: LoseHeart", lstOut);
		// The tap and the wait must not start time while the stop panel is up.
		Run ("tap 170 30", "wait 1");
		Assert.Equal (0, Time.timeScale);
		Run ("click Back");
		Assert.Equal ("CakeWalk", Application.loadedLevelName);
		Run ("load Level2", "click Home");
		Assert.Equal ("MainMenu", Application.loadedLevelName);

		// Finishing CakeWalk on easy still leaves Level2 locked. Only the medium flag unlocks it
		// and removes the StopSprite.
		Get<PlayerData> ("PlayerDataManager").lda[0].blnEasyCompleted = true;
		Run ("load Level2");
		Assert.NotNull (Host.Shown ("StopPanel"));
		Get<PlayerData> ("PlayerDataManager").lda[0].blnMediumCompleted = true;
		Run ("load Level2");
		Assert.Null (Host.Shown ("StopPanel"));
		Assert.NotNull (Host.Shown ("Achievements"));
		Assert.Null (GameObject.Find ("StopSprite"));
	}

	[Fact]
	public void WavesCountDownSpawnFourStreamsWithBarsAndStartEarlyOnTheClock () {
		PlayerData pd = Get<PlayerData> ("PlayerDataManager");
		pd.intDifficulty = 0;
		pd.blnMoreTime = true;
		pd.blnMonsterGold = true;
		Stats stats = Level ();
		EnemySpawner es = Get<EnemySpawner> ("EnemySpawner");
		Assert.Equal (230, stats.intCoins);
		// With difficulty 0 and the time and monster-gold perks set, the spawner's wait, the first
		// wave's health and spawn delay and wave 1's extra gold are all checked before anything
		// spawns.
		Assert.Equal (15, es.fltTimeToWait);
		Assert.Equal (7.5f, es.objEnemyArray[0].fltHealth1);
		Assert.Equal (3f, es.objEnemyArray[0].fltTimeToSpawn1);
		Assert.Equal (1, es.objEnemyArray[1].intAdditionalGold);
		Run ("wait 1");
		Assert.Equal ("14", Text ("lblTime"));
		Assert.Equal ("", Text ("lblWave"));

		// Two clicks on the Timer in the same instant count once, and they start wave 01 early.
		Run ("click Timer", "click Timer", "wait 0.1");
		Assert.Equal (1, Get<TimerEvents> ("Timer").intClickCount);
		Assert.Equal ("01", Text ("lblWave"));
		Enemy eFirst = Object.FindObjectsOfType (typeof (Enemy))[0] as Enemy;
		// The health bar's maximum is taken from the wave's fltHealth1, the 7.5 asserted above.
		Assert.Equal (7.5f, eFirst.pb.MaxValue);

		Run ("wait 10", "click Timer", "wait 0.2");
		Assert.Equal ("02", Text ("lblWave"));
		foreach (string s in new[] { "Bat", "Wolf", "Orc", "Ghost" }) {
			Assert.NotNull (GameObject.Find (s));
		}
		Assert.Equal (7, Object.FindObjectsOfType (typeof (Enemy)).Length);
		// intAdditionalCoins + 5 == 6 means the Bat carries 1 extra coin, the intAdditionalGold of
		// wave 1 checked at the start.
		Assert.Equal (6, GameObject.Find ("Bat").GetComponent<LootSpawn> ().intAdditionalCoins + 5);
		Assert.False (Get<TimerEvents> ("Timer").EarlyRelease ());
	}

	[Fact]
	public void LoopingWavesComeBackStrongerAndCountTowardsTheTotal () {
		Get<PlayerData> ("PlayerDataManager").lda[0].blnMediumCompleted = true;
		Stats stats = Level ("Level2");
		// A thousand hearts keep the monsters that get through from ending the level during the
		// five rounds.
		stats.intHearts = 1000;
		EnemySpawner es = Get<EnemySpawner> ("EnemySpawner");
		int intTotal = stats.intTotalCreeps;
		// Five rounds of click-then-6.5 s run past the last wave, so the spawner wraps to intLevel
		// 1. Wave 1's health grows to 13.2 while wave 0 stays at 10, and the creep total grows by
		// 15.
		for (int i = 0; i < 5; i++) {
			Run ("click Timer", "wait 6.5");
		}
		Assert.Equal (1, es.intLevel);
		Assert.Equal (13.2f, es.objEnemyArray[1].fltHealth1, 3);
		Assert.Equal (10f, es.objEnemyArray[0].fltHealth1);
		Assert.Equal (intTotal + 15, stats.intTotalCreeps);
	}

	[Fact]
	public void MonstersThatArriveCostHeartsABossSeveralEndPointOneAndNoHeartsIsFailure () {
		Stats stats = Level ();
		Run ("click Timer", "wait 21");
		Assert.Equal (9, stats.intHearts);
		Assert.Contains ("sound: LoseHeart", lstOut);

		// Spawn places one stream-4 monster of wave index 1 at (19, -4). Three seconds later it
		// has arrived, taken one heart and been switched off rather than destroyed.
		Enemy eGhost = Spawn (1, 4, 19, -4);
		Run ("wait 3");
		Assert.Equal (8, stats.intHearts);
		Assert.False (eGhost.gameObject.activeSelf);

		stats.intHearts = 2;
		// With 2 hearts left, a boss set to take 5 brings the count to 0, not -3. That ends the
		// level as a failure with no Next button and time stopped.
		Enemy eBoss = Spawn (3, 3, 17, 0);
		eBoss.blnBoss = true;
		eBoss.intTotalHeartsToTake = 5;
		Run ("wait 3");
		Assert.Equal (0, stats.intHearts);
		Assert.Equal ("FAILURE!!!", Text ("lblEndTitle"));
		Assert.Null (Host.Shown ("Next"));
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void TerrainClickOpensTheBuildMenuWithWhatCanBeBoughtAndPlacesTheTower () {
		Stats stats = Level ();
		// Seventy coins afford the Knight and the Druid but not the Dragon or the Wizard. Placing
		// the Knight leaves 20, so it costs 50. The menu closes and the marker returns to the
		// origin.
		stats.intCoins = 70;
		Run ("tapworld -15 4");
		Assert.NotNull (Host.Shown ("Knight"));
		Assert.NotNull (Host.Shown ("Druid"));
		Assert.Null (Host.Shown ("Dragon"));
		Assert.Null (Host.Shown ("Wizard"));
		Run ("click Knight", "list Player");
		Assert.Contains ("KnightTower -15 0 4", lstOut);
		Assert.Equal (20, stats.intCoins);
		Assert.Equal (1, stats.intKnightCount);
		Assert.Equal (1, Count ("sound: PlaceTower"));
		Assert.Equal (1, Get<PlayerList> ("PlayerList").retrieveCount (PlayerList.retrieveType.Knight));
		Assert.Null (Host.Shown ("BuildMenu"));
		Assert.Equal (Vector3.zero, GameObject.Find ("Marker").transform.position);

		stats.intCoins = 500;
		// Placing the Wizard hides the Knight's range display. It also drops lblWizard to 0, so
		// the build menu on another tile no longer offers a Wizard.
		Assert.NotNull (Place ("Wizard", -11, -2));
		Assert.False (Get<Player> ("KnightTower").objRadius.activeSelf);
		Assert.Equal ("0", Text ("lblWizard"));
		Run ("tapworld -7 -4");
		Assert.Null (Host.Shown ("Wizard"));
		Assert.NotNull (Host.Shown ("Dragon"));
	}

	[Fact]
	public void TowersHitAMonsterInRangeUntilItDiesAndTheKillPaysAndGoesBackToThePool () {
		Stats stats = Level ();
		Player p = Place ("Wizard", 9, 2);
		Run ("click Timer", "wait 12.5");
		Enemy e = Get<Enemy> ("Skeleton");
		// At 12.5 s the Skeleton is still at 5 health, with its bar shown and the Wizard targeting
		// it. Two seconds later it is dead.
		Assert.Equal (5, e.fltHealth);
		Assert.True (e.pb.IsVisible);
		Assert.Equal (e.gameObject, p.objEnemy);
		Run ("wait 2");
		Assert.Equal (1, stats.intKills);
		Assert.Equal ("001", Text ("lblKills"));
		// 105 coins, worked as the 200 the level starts with, less 100 for the Wizard, plus 5 for
		// the kill.
		Assert.Equal (200 - 100 + 5, stats.intCoins);
		Assert.Contains ("sound: Coins", lstOut);
		Assert.True (stats.blnKillMoreHalf);
		Assert.False (stats.blnKillLessHalf);
		Assert.False (e.gameObject.activeSelf);
	}

	[Fact]
	public void UpgradeRaisesTheTowerTwiceThenMaxAndSellRefundsEightyPercentOnConfirm () {
		Stats stats = Level ();
		stats.intCoins = 500;
		Player p = Place ("Knight", -15, 4);
		Run ("tapworld -15 4", "wait 0.2");
		Assert.Equal ("40", Text ("lblCost"));
		Assert.Equal ("40", Text ("lblSell"));
		Assert.Null (Host.Shown ("Gems"));
		Run ("click LevelUp");
		// 410 coins, worked as 500 less the Knight's 50 and the first upgrade's 40. The second
		// upgrade costs 80, and after it the cost label reads Max.
		Assert.Equal (500 - 50 - 40, stats.intCoins);
		Assert.Equal (6, p.fltDamage);
		Assert.Equal (4.5f, p.fltRadius);
		Assert.Equal (2, p.intAttackLevel);
		Assert.Equal (1.2f, p.objWeapon.transform.localScale.x, 3);
		Assert.Equal (1, stats.intKnightUpgraded);
		Run ("tapworld -15 4", "wait 0.2");
		Assert.Equal ("80", Text ("lblCost"));
		Run ("click LevelUp", "tapworld -15 4", "wait 0.2");
		Assert.Equal ("Max", Text ("lblCost"));
		Assert.Null (Host.Shown ("LevelUp"));
		Assert.Equal (9, p.fltDamage);

		// A doomed tower shows XXX and no Sell button. The flag is cleared again before selling.
		p.blnDoomed = true;
		Run ("wait 0.2");
		Assert.Equal ("XXX", Text ("lblSell"));
		Assert.Null (Host.Shown ("Sell"));
		p.blnDoomed = false;
		Run ("wait 0.2", "click Sell", "click Yes");
		// 330 is 410 less the 80 upgrade. The refund of 136 is 80% of the 170 spent (50 + 40 +
		// 80). Tile (8, 2) is where the tower at (-15, 4) stood, and it must now be empty.
		Assert.Equal (330 + 136, stats.intCoins);
		Assert.Null (Get<TileSystem> ("TileSystem").GetTile (8, 2));
		Assert.Equal (0, Get<PlayerList> ("PlayerList").retrieveCount (PlayerList.retrieveType.Knight));
		Assert.False (stats.blnSelling);
	}

	[Fact]
	public void ACursedTowerCannotLevelUpAndNoCoinsNoLevelUp () {
		Stats stats = Level ();
		Player p = Place ("Druid", -15, 4);
		p.blnCursed = true;
		Run ("tapworld -15 4", "wait 0.2");
		Assert.Null (Host.Shown ("LevelUp"));
		p.blnCursed = false;
		// 49 coins against the Druid's first upgrade cost of 50 hides LevelUp, even with the curse
		// removed.
		stats.intCoins = 49;
		Run ("wait 0.2");
		Assert.Equal ("50", Text ("lblCost"));
		Assert.Null (Host.Shown ("LevelUp"));
	}

	[Fact]
	public void GemsArePickedUpUsedOnThePathGivenToAWizardAndTheHeldPanelStopsTheCamera () {
		Stats stats = Level ();
		// The path tap at (3, 0) opens no gem panel until gems are held. Tapping the gem pile at
		// (-7, 6) collects one of each colour without opening the build menu.
		Run ("tapworld 3 0");
		Assert.Null (Host.Shown ("Diamonds"));
		Run ("tapworld -7 6");
		Assert.Equal (1, stats.intBlueDiamonds);
		Assert.Equal (1, stats.intGreenDiamonds);
		Assert.Equal (1, stats.intRedDiamonds);
		Assert.Null (GameObject.Find ("BlueDiamond"));
		Assert.Null (Host.Shown ("BuildMenu"));

		Run ("tapworld 3 0");
		Assert.NotNull (Host.Shown ("Diamonds"));
		// A blue gem used on the path leaves a BlueGemPath object at that tap and counts as used.
		Run ("click BlueGem", "list PathEvent");
		Assert.Contains ("BlueGemPath 3 0 0", lstOut);
		Assert.Equal (1, stats.intBlueGemsUsed);
		Assert.Equal (0, stats.intBlueDiamonds);
		Assert.Null (Host.Shown ("Diamonds"));

		stats.intRedDiamonds = 5;
		Player p = Place ("Wizard", -15, 4);
		// Three red gems given to the Wizard raise its intSum to 3 without counting as path gems.
		// After the third, the Gems button is no longer offered.
		for (int i = 0; i < 3; i++) {
			Run ("tapworld -15 4", "wait 0.2", "click Gems", "wait 0.1", "click RedGem");
		}
		Assert.Equal (3, p.GetComponent<WizardSpells> ().intSum);
		Assert.Equal (0, stats.intRedGemsUsed);
		Run ("tapworld -15 4", "wait 0.2");
		Assert.Null (Host.Shown ("Gems"));
		// While the Diamonds panel is held down, a drag must leave the camera where it was.
		// Releasing the panel clears blnStopCamera.
		Run ("click Quit", "tapworld 3 0", "down Diamonds");
		Vector3 v3Camera = Camera.main.transform.position;
		Run ("drag 3 3");
		Assert.Equal (v3Camera, Camera.main.transform.position);
		Run ("up Diamonds");
		Assert.False (Get<DiamondPanelEvents> ("Diamonds").blnStopCamera);
	}

	[Fact]
	public void ControlsPausePlaySpeedUpOpenTheMenuSwitchCamerasAndMoveTheCameraWithinBounds () {
		Stats stats = Level ();
		Run ("click Pause");
		Assert.Equal (0, Time.timeScale);
		Run ("click Play");
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("x1", Text ("lblFast"));
		Run ("click Fast");
		Assert.Equal ("x1.25", Text ("lblFast"));
		Assert.True (stats.blnNonStop);
		// Four more Fast clicks after x1.25 end at double speed, with the button faded to 0.45.
		Run ("click Fast", "click Fast", "click Fast", "click Fast");
		Assert.Equal (2, Time.timeScale);
		Assert.Equal (0.45f, stats.btnFast.Opacity);
		Run ("click Menu", "wait 0.1");
		Assert.NotNull (Host.Shown ("PauseMenu"));
		Assert.Equal (0, Time.timeScale);
		// A tap at (640, 300) closes the pause menu and restores time 1.
		Run ("tap 640 300");
		Assert.Null (Host.Shown ("PauseMenu"));
		Assert.Equal (1, Time.timeScale);

		// Two Space presses in a row leave time stopped. After 0.1 s a third press restarts it, so
		// the second press did not toggle.
		Run ("key Space", "key Space");
		Assert.Equal (0, Time.timeScale);
		Run ("wait 0.1", "key Space");
		Assert.Equal (1, Time.timeScale);

		// A small drag moves the camera against the drag. A drag of (50, 50) stops at (-10, 20,
		// -6), the bounds.
		Run ("drag 3 -2");
		Assert.Equal (new Vector3 (-3, 20, 2), Camera.main.transform.position);
		Run ("drag 50 50");
		Assert.Equal (new Vector3 (-10, 20, -6), Camera.main.transform.position);
		Run ("scroll 1");
		Assert.Equal (65, Camera.main.fieldOfView);
		// Four scroll steps back from 65 end at 85. A pinch of -40 then brings it to 65.
		Run ("scroll -1", "scroll -1", "scroll -1", "scroll -1");
		Assert.Equal (85, Camera.main.fieldOfView);
		Run ("pinch -40", "wait 0.1");
		Assert.Equal (65, Camera.main.fieldOfView);

		// The switch makes mainCamera2 the main camera and sets fltNorth to 11. Escape leaves for
		// the main menu.
		Run ("click CameraSwitch");
		Assert.Same (stats.mainCamera2, Camera.main);
		Assert.Equal (11, stats.fltNorth);
		Run ("key Escape");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelEndGivesStarsInTurnKeepsProgressAndGoalsAndWorksOutTheCurrency () {
		Stats stats = Level ();
		stats.intCoins = 1000;
		// Five towers are placed so that most creeps die. The medium stars are set to 3 first, to
		// show that finishing keeps them.
		Place ("Wizard", -15, 4);
		Place ("Druid", -15, -2);
		Place ("Knight", -13, 2);
		Place ("Druid", 1, 6);
		Place ("Knight", -11, -2);
		PlayerData pd = Get<PlayerData> ("PlayerDataManager");
		pd.lda[0].intMediumStars = 3;
		for (int i = 0; i < 3; i++) {
			Run ("click Timer", "wait 12");
		}
		Run ("click Timer");
		// The end title appears only after the last monsters are gone, so the test waits in 0.1 s
		// steps.
		while (Host.Shown ("lblEndTitle") == null) {
			Run ("wait 0.1");
		}
		Assert.Equal ("LEVEL COMPLETE", Text ("lblEndTitle"));
		// One star each for more than total - 8 kills, more than total - 4 kills and all kills.
		// For example, 17 of 20 kills gives 1 + 1 + 0 = 2.
		int intStars = (stats.intKills > stats.intTotalCreeps - 8 ? 1 : 0) + (stats.intKills > stats.intTotalCreeps - 4 ? 1 : 0) + (stats.intKills == stats.intTotalCreeps ? 1 : 0);
		Assert.True (intStars >= 2);
		Assert.Equal (intStars, stats.intStars);
		// The stars appear in turn: none at first, Star1 after 0.8 s, Star2 after a further 1.2 s.
		Assert.Null (Host.Shown ("Star1"));
		Run ("wait 0.8");
		Assert.NotNull (Host.Shown ("Star1"));
		Assert.Null (Host.Shown ("Star2"));
		Run ("wait 1.2");
		Assert.NotNull (Host.Shown ("Star2"));
		Assert.Contains ("sound: Star2", lstOut);
		Assert.True (pd.lda[0].blnMediumCompleted);
		Assert.False (pd.lda[0].blnHardCompleted);
		Assert.Equal (3, pd.lda[0].intMediumStars);
		Assert.Equal (intStars, pd.lda[0].intEasyStars);
		Assert.Equal (intStars, PlayerPrefs.GetInt ("CakeWalkEasyStars"));
		Assert.True (pd.lda[0].blnAchievement1);
		Assert.True ((Host.Shown ("Goal1") as dfCheckbox).IsChecked);
		Assert.Equal ("Jewel Heist", (Host.Shown ("Goal1") as dfCheckbox).Label.Text);
		// The 3 is the medium stars set above, added to this run's stars, each worth
		// intStarReward. Achievement rewards count once, or twice when the second goal was also
		// met.
		Assert.Equal ((3 + intStars) * pd.intStarReward + (pd.lda[0].blnAchievement2 ? 2 : 1) * pd.intAchievementReward, pd.intCurrency);
	}
}
