/*
 * Checks rules of play by setting Stats or PlayerData fields directly and calling the method that
 * judges them, such as LevelOver, UpdateStats, CostOfAction or CalculateAchievements. Some rules
 * are instead driven through clicks and waits.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that play rests on, related cases grouped.</summary>
public class RuleTests : LevelTest {

	[Fact]
	public void StarsFollowTheKillsAgainstTheTotal () {
		// Out of 40 creeps, 32 kills earn 0 stars, 33 and 36 earn 1, 37 and 39 earn 2, and 40
		// earns 3. A second LevelOver with all 40 kills must leave the first result in place.
		int[] arrKills = { 32, 33, 36, 37, 39, 40 };
		int[] arrStars = { 0, 1, 1, 2, 2, 3 };
		for (int i = 0; i < arrKills.Length; i++) {
			Stats stats = Level ();
			stats.intTotalCreeps = 40;
			stats.intKills = arrKills[i];
			stats.LevelOver ();
			stats.intKills = 40;
			stats.LevelOver ();
			Assert.Equal (arrStars[i], stats.intStars);
		}
	}

	[Fact]
	public void HudCountsArePaddedToThreeDigits () {
		Stats stats = Level ();
		int[] arrCoins = { 7, 42, 100, 1234 };
		// Counts below 100 are padded with zeros to three digits; 1234 shows all four.
		string[] arrShown = { "007", "042", "100", "1234" };
		for (int i = 0; i < arrCoins.Length; i++) {
			stats.intCoins = arrCoins[i];
			stats.UpdateStats ();
			Assert.Equal (arrShown[i], Text ("lblCoins"));
		}
	}

	[Fact]
	public void FastIsLeftAloneWhilePausedAndNonStopNeedsTheFirstSevenSeconds () {
		Stats stats = Level ();
		// While paused, Fast leaves the time scale at 0 and its label reads x0. After seven
		// seconds of play it sets 1.25, and non-stop stays off.
		Run ("click Pause", "click Fast");
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("x0", Text ("lblFast"));
		Run ("click Play", "wait 7", "click Fast");
		Assert.Equal (1.25f, Time.timeScale);
		Assert.False (stats.blnNonStop);
	}

	[Fact]
	public void UpgradeCostsGoByLevelAndEachOwnedUpgradeTakesTenPercentOff () {
		Get<PlayerData> ("PlayerDataManager").blnDragonUpgrades = true;
		Stats stats = Level ();
		stats.intCoins = 1000;
		UpgradePanelEvents upe = Get<UpgradePanelEvents> ("Upgrade");
		upe.playerScript = Place ("Dragon", -15, 4);
		// With dragon upgrades owned, a Dragon's levels cost 54 and then 108, and 0 once no level
		// is left. A Knight's first level costs 40.
		Assert.Equal (54, upe.CostOfAction (1, UpgradePanelEvents.ActionType.LevelUp));
		Assert.Equal (108, upe.CostOfAction (2, UpgradePanelEvents.ActionType.LevelUp));
		Assert.Equal (0, upe.CostOfAction (3, UpgradePanelEvents.ActionType.LevelUp));
		PlayerSpecialEffect pse = upe.playerScript.objWeapon.GetComponent<PlayerSpecialEffect> ();
		Run ("tapworld -15 4", "wait 0.2", "click LevelUp");
		// Levelling up removes 80 along with the 54, and raises the cold multiplier to 0.4 and the
		// radius to 1.75.
		Assert.Equal (1000 - 80 - 54, stats.intCoins);
		Assert.Equal (0.4f, pse.fltColdMultiplier, 3);
		Assert.Equal (1.75f, pse.fltRadius, 3);
		upe.playerScript = Place ("Knight", -15, -2);
		Assert.Equal (40, upe.CostOfAction (1, UpgradePanelEvents.ActionType.LevelUp));
	}

	[Fact]
	public void DifficultyScalesCoinsDelaysAndHealthAndTheUpgradesStack () {
		PlayerData pd = Get<PlayerData> ("PlayerDataManager");
		pd.intDifficulty = 2;
		pd.blnMonsterWeaker = true;
		Stats stats = Level ();
		EnemySpawner es = Get<EnemySpawner> ("EnemySpawner");
		// Difficulty 2 with weaker monsters gives 180 coins, a 1.5 s first spawn delay and 9.9
		// first-wave health. The timer shows 09 after one second and 00 after 10.5.
		Assert.Equal (180, stats.intCoins);
		Assert.Equal (1.5f, es.objEnemyArray[0].fltTimeToSpawn1, 3);
		Assert.Equal (9.9f, es.objEnemyArray[0].fltHealth1, 3);
		Assert.Equal (0, es.objEnemyArray[0].fltHealth2);
		Run ("wait 1");
		Assert.Equal ("09", Text ("lblTime"));
		Run ("wait 9.5");
		Assert.Equal ("00", Text ("lblTime"));
	}

	[Fact]
	public void GoalsAreJudgedOnTheLevelsStatsAndTheHiddenOnesNeverTick () {
		Stats stats = Level ();
		AchievementTracking act = Get<AchievementTracking> ("Achievements");
		// Equal counts of 2 meet EqualTowers, blnKillLessHalf meets CreepStopper, and 250 coins
		// fail Thrifty.
		act.achievementArray[0].ach = AchievementTracking.Achievement.EqualTowers;
		act.achievementArray[1].ach = AchievementTracking.Achievement.CreepStopper;
		act.achievementArray[2].ach = AchievementTracking.Achievement.Thrifty;
		stats.intKnightCount = 2;
		stats.intDruidCount = 2;
		stats.intDragonCount = 2;
		stats.blnKillLessHalf = true;
		stats.intCoins = 250;
		act.CalculateAchievements ();
		Assert.True (act.achievementArray[0].cb.IsChecked);
		Assert.True (act.achievementArray[1].cb.IsChecked);
		Assert.False (act.achievementArray[2].cb.IsChecked);
		// Once cleared, the EqualTowers tick stays clear while the counts are unequal.
		// CreepStopper stays ticked after blnKillMoreHalf is also set.
		act.achievementArray[0].cb.IsChecked = false;
		stats.intKnightCount = 3;
		act.CalculateAchievements ();
		Assert.False (act.achievementArray[0].cb.IsChecked);
		stats.intDragonCount = 0;
		stats.blnKillMoreHalf = true;
		act.CalculateAchievements ();
		Assert.False (act.achievementArray[0].cb.IsChecked);
		Assert.True (act.achievementArray[1].cb.IsChecked);
	}

	[Fact]
	public void ProgressIsKeptPerDifficultyAndTheLevelBeforeMustBeFinishedOnNormal () {
		PlayerData pd = Get<PlayerData> ("PlayerDataManager");
		Assert.True (pd.CheckMediumComplete ("CakeWalk"));
		Assert.False (pd.CheckMediumComplete ("Level2"));
		pd.intDifficulty = 2;
		Stats stats = Level ();
		// Finishing on hard with every kill marks easy, medium and hard complete, with three hard
		// stars.
		stats.intTotalCreeps = 17;
		stats.intKills = 17;
		stats.LevelOver ();
		Assert.True (pd.lda[0].blnEasyCompleted && pd.lda[0].blnMediumCompleted && pd.lda[0].blnHardCompleted);
		Assert.Equal (3, pd.lda[0].intHardStars);
		Assert.True (pd.CheckMediumComplete ("Level2"));
		Assert.True (pd.EnemyUnlockCheck ("CakeWalk"));
		Assert.False (pd.EnemyUnlockCheck ("Level2"));

		pd.intDifficulty = 0;
		stats = Level ();
		stats.intTotalCreeps = 17;
		// The easy replay, with no kills set, still records three easy stars. Currency is nine
		// star rewards plus three achievement rewards, and a host restart keeps all of it.
		stats.LevelOver ();
		Assert.Equal (3, pd.lda[0].intEasyStars);
		Assert.Equal (9 * pd.intStarReward + 3 * pd.intAchievementReward, pd.intCurrency);

		Host.Start (lstOut.Add);
		pd = Get<PlayerData> ("PlayerDataManager");
		Assert.True (pd.lda[0].blnHardCompleted);
		Assert.Equal (3, pd.lda[0].intMediumStars);
		Assert.Equal (9 * pd.intStarReward + 3 * pd.intAchievementReward, pd.intCurrency);
	}

	[Fact]
	public void StoryBoardButtonsChangeAtEachEnd () {
		Run ("load StoryBoard", "click Next", "click Previous");
		// Clicking Next then Previous returns to the first page, where only Next shows.
		Assert.Null (Host.Shown ("Previous"));
		Assert.NotNull (Host.Shown ("Next"));
		Assert.Null (Host.Shown ("Done"));
	}

	[Fact]
	public void GateStopsOnlyNearItsCastPointWhileUpAndRestartsWithinTheWiderRadiusWhenDown () {
		Level ();
		RisingGate gate = Get<RisingGate> ("RisingGate");
		Run ("wait 1");
		// While the gate is up, a monster at x 13.6 stops and one at 14.2 keeps speed 2. The near
		// one restarts once the gate sinks to y -0.3.
		Enemy eNear = Spawn (0, 1, 13.6f, 0);
		Enemy eFar = Spawn (0, 1, 14.2f, 0);
		Run ("wait 0.1");
		Assert.Equal (0, eNear.aiPath.speed);
		Assert.Equal (2, eFar.aiPath.speed);
		while (gate.transform.position.y > -0.3f) {
			Run ("wait 0.1");
		}
		Assert.Equal (2, eNear.aiPath.speed);
	}
}
