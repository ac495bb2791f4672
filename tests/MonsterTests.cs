/*
 * Checks each monster type's special behaviour and the level's moving objects on a loaded level.
 * Each test loads with Level, adds monsters with Spawn and towers with Place, and advances game
 * time through Run waits. It then reads fields, bars, found objects and the sound lines gathered
 * in lstOut. Some tests change health or coins between waits so that the next update reacts to the
 * new value.
 */
using UnityEngine;
using Xunit;

/// <summary>The monsters' specials and the level's objects.</summary>
public class MonsterTests : LevelTest {

	/// <summary>
	/// Reads the private fltPanicUntil field by reflection; a value above zero means the player was
	/// set to panic.
	/// </summary>
	static float PanicUntil (Player p) {
		return (float)typeof (Player).GetField ("fltPanicUntil", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue (p);
	}

	[Fact]
	public void TrollRegeneratesUpToItsStartingHealth () {
		Level ();
		Enemy e = Spawn (3, 1, -5, 8);
		Run ("wait 0.1");
		// From 20, one second gives 21 with the bar matching. Six more seconds at that rate would
		// pass 25, yet 25 is expected, so regeneration stops there.
		e.fltHealth = 20;
		Run ("wait 1");
		Assert.Equal (21, e.fltHealth);
		Assert.Equal (21, e.pb.Value);
		Run ("wait 6");
		Assert.Equal (25, e.fltHealth);
	}

	[Fact]
	public void DemonHealsOtherMonstersNotItselfAndRaisesTheirBars () {
		Level ();
		Enemy eDemon = Spawn (2, 3, -5, 8);
		Enemy eHurt = Spawn (0, 1, -5, 9);
		Enemy eWhole = Spawn (0, 1, -5, 7);
		Run ("wait 0.1");
		// Only the demon and the hurt monster are lowered. After two seconds the hurt one gains a
		// point, the whole one rises to 11 with its bar maximum, and the demon stays at 5.
		eDemon.fltHealth = 5;
		eHurt.fltHealth = 5;
		Run ("wait 2");
		Assert.Equal (6, eHurt.fltHealth);
		Assert.Equal (11, eWhole.fltHealth);
		Assert.Equal (11, eWhole.pb.MaxValue);
		Assert.Equal (5, eDemon.fltHealth);
		Assert.Contains ("sound: DemonEffect", lstOut);
		Assert.NotNull (GameObject.Find ("HealEffect"));
	}

	[Fact]
	public void GhostFadesOutAndInCannotBeHitHiddenAndShowsOnDeath () {
		Level ();
		Place ("Wizard", -1, 2);
		Enemy e = Spawn (1, 4, -9, 8);
		Ghost ghost = e.GetComponent<Ghost> ();
		// At 2.05 s the ghost is hidden with its collider and mesh off, and the Wizard cannot
		// lower its 12 health until it shows again.
		Run ("wait 2.05");
		Assert.True (e.blnInvisible);
		Assert.False (ghost.colGhost.enabled);
		Assert.False (ghost.meshGhost.enabled);
		Assert.Contains ("sound: GhostEffect1", lstOut);
		Run ("wait 1.9");
		Assert.Equal (12, e.fltHealth);
		Run ("wait 0.2");
		Assert.False (e.blnInvisible);
		Assert.Contains ("sound: GhostEffect2", lstOut);
		Run ("wait 1");
		Assert.True (e.fltHealth < 12);

		Run ("wait 2");
		Assert.True (e.blnInvisible);
		// Death while hidden must bring the ghost back with its collider on.
		e.fltHealth = 0;
		Run ("wait 0.1");
		Assert.False (e.blnInvisible);
		Assert.True (ghost.colGhost.enabled);
	}

	[Fact]
	public void MummyCursesTheKnightWhoseSwordHitsItUntilTheCurseTimeRunsOut () {
		Level ();
		Player pKnight = Place ("Knight", -15, 2);
		Player pDruid = Place ("Druid", -15, -2);
		Spawn (2, 4, -17, 0);
		// Only the Knight gets cursed. Its damage and radius drop from 4 to 3 until the 12 s wait
		// restores them, and the Druid stays clear.
		Run ("wait 1.2");
		Assert.True (pKnight.blnCursed);
		Assert.Equal (3, pKnight.fltDamage);
		Assert.Equal (3, pKnight.fltRadius);
		Assert.False (pDruid.blnCursed);
		Assert.Contains ("sound: MummyEffect", lstOut);
		Run ("wait 12");
		Assert.False (pKnight.blnCursed);
		Assert.Equal (4, pKnight.fltDamage);
		Assert.Equal (4, pKnight.fltRadius);
	}

	[Fact]
	public void DragonThrowsFireAtADruidOrKnightWhichPanicsAndAtNoneWithoutThem () {
		Level ();
		Spawn (2, 2, -17, 10);
		// With no tower placed, the dragon must neither attack nor log an exception for three
		// seconds.
		Run ("wait 3");
		Assert.DoesNotContain (lstOut, s => s.StartsWith ("sound: DragonAttack"));
		Assert.DoesNotContain (lstOut, s => s.StartsWith ("exception"));

		Player p = Place ("Druid", -3, -8);
		Run ("wait 5");
		Assert.Contains (lstOut, s => s.StartsWith ("sound: DragonAttack"));
		Assert.True (PanicUntil (p) > 0);
	}

	[Fact]
	public void DestroyerDestroysATowerWithoutRefundAndClosesItsMenu () {
		Stats stats = Level ();
		Enemy e = Spawn (3, 3, -15, 10);
		Run ("wait 5");
		Assert.False (e.animator.GetBool ("Roar"));
		Player p = Place ("Knight", -3, -8);
		int intCoins = stats.intCoins;
		Run ("wait 2.5", "tapworld -3 -8", "wait 0.2");
		Assert.NotNull (Host.Shown ("Upgrade"));
		Run ("wait 2.5");
		// Unity's bool check is false for a destroyed object, so the tower may be doomed or
		// already gone. Either way its menu, tile and list entry end up cleared and no coins come
		// back.
		Assert.True (p.blnDoomed || !p);
		Run ("wait 3");
		Assert.False (p);
		Assert.Null (Host.Shown ("Upgrade"));
		Assert.Null (Get<Rotorz.Tile.TileSystem> ("TileSystem").GetTile (2, 8));
		Assert.Equal (0, Get<PlayerList> ("PlayerList").retrieveCount (PlayerList.retrieveType.DruidAndDragonAndKnightAndWizard));
		Assert.Equal (intCoins, stats.intCoins);
		Assert.Contains ("sound: DestroyerEffect1", lstOut);
		Assert.Contains ("sound: DestroyerEffect2", lstOut);

		// The roar clip's Attack with no tower left to pick fires nothing.
		e.gameObject.SendMessage ("Attack");
		Assert.DoesNotContain (lstOut, s => s.StartsWith ("exception"));
	}

	[Fact]
	public void TheBossIsHeldAt3000AndLoopingEndsWithTheLastDestroyer () {
		// Level2 opens only with the first level's medium run marked done.
		Get<PlayerData> ("PlayerDataManager").lda[0].blnMediumCompleted = true;
		Level ("Level2");
		EnemySpawner es = Get<EnemySpawner> ("EnemySpawner");
		Enemy eBoss = Spawn (4, 1, -5, 8);
		Enemy e = Spawn (3, 3, -5, 9);
		Run ("wait 0.1");
		Assert.Equal (3000, eBoss.fltHealth);
		// While the boss lives, a destroyer's death starts looping; after the boss dies, the next
		// destroyer's death ends it.
		e.fltHealth = 0;
		Run ("wait 0.1");
		Assert.True (es.blnLooping);
		Run ("wait 1");
		e = Spawn (3, 3, -5, 9);
		eBoss.fltHealth = -1;
		Run ("wait 0.1");
		e.fltHealth = 0;
		Run ("wait 0.1");
		Assert.False (es.blnLooping);
	}

	[Fact]
	public void SquidSpeedSwingsBetweenItsFloorAndAboveItsSpeedAndItReleasesInkWhenHit () {
		Level ();
		Enemy e = Spawn (2, 1, -15, 8);
		float fltMin = 99, fltMax = 0;
		// 150 samples taken 0.03 s apart cover 4.5 s, enough to catch the squid's floor just under
		// 1 and its peaks above 2.
		for (int i = 0; i < 150; i++) {
			Run ("wait 0.03");
			fltMin = Mathf.Min (fltMin, e.aiPath.speed);
			fltMax = Mathf.Max (fltMax, e.aiPath.speed);
		}
		Assert.True (fltMin < 1 && fltMin > 0.9f);
		Assert.True (fltMax > 2);
		e.blnHit = true;
		Run ("wait 0.1");
		Assert.Contains ("sound: SquidEffect", lstOut);
		Assert.NotNull (GameObject.Find ("Ink"));
	}

	[Fact]
	public void MonsterSpeedsUpAsItLosesHealthNeverBelowItsFloor () {
		Level ();
		Enemy e = Spawn (1, 2, -15, 8);
		Run ("wait 0.1");
		// Speed is 1 at full health, 2.7 at health 4 and 4.275 at health 0.5, each checked to
		// three decimals.
		Assert.Equal (1, e.aiPath.speed);
		e.fltHealth = 4;
		Run ("wait 0.5");
		Assert.Equal (2.7f, e.aiPath.speed, 3);
		e.fltHealth = 0.5f;
		Run ("wait 0.5");
		Assert.Equal (4.275f, e.aiPath.speed, 3);
	}

	[Fact]
	public void BatStealsCoinsThatComeBackWhenItDiesAndNothingFromAnEmptyPurse () {
		Stats stats = Level ();
		Enemy e = Spawn (1, 1, -15, 8);
		LootSpawn ls = e.GetComponent<LootSpawn> ();
		Run ("wait 2.1");
		// Coins start at 200, so the difference is the theft, which LootSpawn holds as extra loot.
		// The bat's death then brings coins to 205.
		int intStolen = 200 - stats.intCoins;
		Assert.InRange (intStolen, 1, 9);
		Assert.Equal (intStolen, ls.intAdditionalCoins);
		Assert.Contains ("sound: BlackBatEffect", lstOut);
		e.fltHealth = 0;
		Run ("wait 0.1");
		Assert.Equal (205, stats.intCoins);

		Run ("wait 1");
		// An empty purse loses nothing; a single coin added later is taken and recorded as 1.
		stats.intCoins = 0;
		e = Spawn (1, 1, -15, 8);
		Run ("wait 2.1");
		Assert.Equal (0, stats.intCoins);
		Assert.Equal (0, e.GetComponent<LootSpawn> ().intAdditionalCoins);
		stats.intCoins = 1;
		Run ("wait 2");
		Assert.Equal (0, stats.intCoins);
		Assert.Equal (1, e.GetComponent<LootSpawn> ().intAdditionalCoins);
	}

	[Fact]
	public void ReverseSendsAMonsterBackToItsSpawnerForAWhileThenOnAgain () {
		Level ();
		Enemy e = Spawn (3, 4, -19, 8);
		// Polls because reversal starts at no fixed moment. The monster heads for the spawner, 2.2
		// s later it targets the Heart again, and hearts still read 10.
		while (!e.blnReversed) {
			Run ("wait 0.1");
		}
		Assert.Same (GameObject.Find ("EnemySpawner").transform, e.aiPath.target);
		Run ("wait 2.2");
		Assert.False (e.blnReversed);
		Assert.Same (GameObject.Find ("Heart").transform, e.aiPath.target);
		Assert.Equal (10, Get<Stats> ("Stats").intHearts);
	}

	[Fact]
	public void RisingGateStopsMonstersAtItsTopAndLetsThemGoWhenItLowers () {
		Level ();
		Enemy e = Spawn (0, 1, 11, 0);
		// At 1.7 s the gate holds the monster still at speed 0 and its x does not change. A second
		// later it has speed 2 and has moved on in +x.
		Run ("wait 1.7");
		Assert.Equal (0, e.aiPath.speed);
		float fltX = e.transform.position.x;
		Run ("wait 0.3");
		Assert.Equal (fltX, e.transform.position.x);
		Run ("wait 1");
		Assert.Equal (2, e.aiPath.speed);
		Assert.True (e.transform.position.x > fltX);
	}

	[Fact]
	public void VortexEatsGemsSetsTheColourGoalAndItsMonstersTurnToTheHeart () {
		Stats stats = Level ();
		stats.intBlueDiamonds = 3;
		Enemy e = Spawn (1, 3, 1, 0);
		// Three blue gems fed at (7, 0) remove the vortex, set only the blue goal and retarget its
		// monster to the Heart.
		for (int i = 0; i < 3; i++) {
			Run ("tapworld 7 0", "wait 0.1", "click BlueGem", "wait 0.6");
		}
		Assert.Null (GameObject.Find ("Vortex"));
		Assert.True (stats.blnVortexBlue);
		Assert.False (stats.blnVortexRed);
		Assert.Same (GameObject.Find ("Heart").transform, e.aiPath.target);
		Assert.Contains ("sound: VortexHit", lstOut);
	}

	[Fact]
	public void VortexOfMixedGemsSetsNoGoalAndWithNoHeartLeftTheLevelEnds () {
		Stats stats = Level ();
		stats.intBlueDiamonds = 1;
		stats.intRedDiamonds = 2;
		// With the Heart disabled, one blue and two red gems set no colour goal, and the level
		// still ends complete.
		GameObject.Find ("Heart").SetActive (false);
		Spawn (1, 3, 1, 0);
		Run ("tapworld 7 0", "wait 0.1", "click BlueGem", "wait 0.6");
		Run ("tapworld 7 0", "wait 0.1", "click RedGem", "wait 0.6");
		Run ("tapworld 7 0", "wait 0.1", "click RedGem", "wait 4");
		Assert.False (stats.blnVortexBlue || stats.blnVortexRed || stats.blnVortexGreen);
		Assert.True (stats.blnScoreCompleted);
		Assert.Equal ("LEVEL COMPLETE", Text ("lblEndTitle"));
	}

	[Fact]
	public void WaterScrollsWithTheClock () {
		Level ();
		Run ("wait 2");
		Vector2 v2 = Get<Renderer> ("Water").material.mainTextureOffset;
		// The offset is Time.time times 0.1 on x and times -0.1 on y.
		Assert.Equal (Time.time * 0.1f, v2.x, 3);
		Assert.Equal (Time.time * -0.1f, v2.y, 3);
	}
}
