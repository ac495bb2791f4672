/*
 * Drives the splash, main menu, story board, ads and helper scenes through the host, starting each
 * test from a fresh run with empty PlayerPrefs. Results are read from the lines the host writes to
 * lstOut (sounds, URLs, intents, ads, screenshots), from the controls it reports as shown and from
 * PlayerData and PlayerPrefs. Where a test needs saved state, it sets PlayerPrefs and calls
 * Host.Start again, so that the new run reads them.
 */
using UnityEngine;
using Xunit;

/// <summary>The splash, the main menu's parts, the story board, the ads screen, the scene helpers.</summary>
public class MenuTests : HostTest {

	/// <summary>
	/// Gives null when the control is not shown or is not a label.
	/// </summary>
	static dfLabel Lbl (string strName) {
		return Host.Shown (strName) as dfLabel;
	}

	[Fact]
	public void SplashInitialisesAdsDefaultsFpsPlaysItsSoundAndClickLoadsTheMainMenu () {
		Assert.NotNull (Appodeal.strAppKey);
		Assert.Equal (60, PlayerPrefs.GetInt ("FPS"));
		Assert.Equal (60, Application.targetFrameRate);
		Assert.Contains ("sound: SplashStart", lstOut);
		dfSprite sprLoading = Get<StartGame> ("SplashPanel").sprLoading;
		Run ("click SplashPanel");
		Assert.True (sprLoading.IsVisible);
		Assert.Equal ("MainMenu", Application.loadedLevelName);

		PlayerPrefs.SetInt ("Audio", 1);
		// The list is emptied first so that only the restart's lines are checked. With Audio set
		// to 1, the restart must not play the splash sound.
		lstOut.Clear ();
		Host.Start (lstOut.Add);
		Assert.DoesNotContain ("sound: SplashStart", lstOut);
	}

	[Fact]
	public void PersistentObjectsAreMadeOnceAndKeptAcrossScenes () {
		int intAudio = GameObject.Find ("AudioManager").GetInstanceID ();
		int intData = GameObject.Find ("PlayerDataManager").GetInstanceID ();
		// Passing through four scenes must keep the same AudioManager and PlayerDataManager
		// objects, with one copy of each manager type.
		Run ("load MainMenu", "load CakeWalk", "load Splash", "load Tutorial");
		Assert.Equal (intAudio, GameObject.Find ("AudioManager").GetInstanceID ());
		Assert.Equal (intData, GameObject.Find ("PlayerDataManager").GetInstanceID ());
		Assert.Single (Object.FindObjectsOfType (typeof (AudioMaster)));
		Assert.Single (Object.FindObjectsOfType (typeof (PlayerData)));
		Assert.Single (Object.FindObjectsOfType (typeof (MusicManager)));
	}

	[Fact]
	public void RateMeShowsOnTheSixthLoadOpensTheStoreAndNeverShowsAgainOnceRated () {
		// The prompt stays hidden on the first five loads and appears on the sixth. Once it is
		// clicked, seven more loads never show it again.
		for (int i = 1; i <= 5; i++) {
			Run ("load MainMenu");
			Assert.Null (Host.Shown ("RateMe"));
		}
		Run ("load MainMenu");
		Assert.NotNull (Host.Shown ("RateMe"));
		Run ("click RateMe");
		Assert.Contains (lstOut, s => s.StartsWith ("url: market://details?id="));
		Assert.Null (Host.Shown ("RateMe"));
		for (int i = 0; i < 7; i++) {
			Run ("load MainMenu");
			Assert.Null (Host.Shown ("RateMe"));
		}
	}

	[Fact]
	public void ShareStartsTheShareIntentAndAddsTheReward () {
		Run ("load MainMenu", "click Share");
		// The host records the intent as one line holding each call made on it.
		string strIntent = lstOut.Find (s => s.StartsWith ("intent: "));
		Assert.Contains ("setAction ACTION_SEND", strIntent);
		Assert.Contains ("setType text/plain", strIntent);
		Assert.Contains ("putExtra EXTRA_SUBJECT=", strIntent);
		Assert.Contains ("putExtra EXTRA_TEXT=", strIntent);
		PlayerData pd = Get<PlayerData> ("PlayerDataManager");
		// The currency equals one share reward alone, because a fresh run starts from empty prefs.
		Assert.Equal (pd.intShareReward, pd.intCurrency);
		Assert.Equal (1, PlayerPrefs.GetInt ("Shares"));
	}

	[Fact]
	public void CreditsLinkOpensEveryTimeRewardsOnceAndHomeGoesBack () {
		// Both clicks open the credits URL, but the Coins sound and the reward come only once.
		Run ("load MainMenu", "click CreditsLink", "wait 0.5", "click CreditsLink", "wait 0.5");
		Assert.Equal (2, Count ("url: https://example.com/credits"));
		Assert.Equal (1, Count ("sound: Coins"));
		PlayerData pd = Get<PlayerData> ("PlayerDataManager");
		Assert.Equal (pd.intCreditsReward, pd.intCurrency);
		Run ("click Home");
		Assert.Null (Host.Shown ("CreditsPanel"));
		Assert.NotNull (Host.Shown ("MainPanel"));
	}

	[Fact]
	public void AlmanacBrowsesAndShowsLockedForACreepOfAnUnfinishedLevel () {
		Run ("load MainMenu");
		Assert.Equal ("Skeleton", Lbl ("lblName").Text);
		Run ("click Next");
		Assert.Equal ("Bat", Lbl ("lblName").Text);
		Assert.NotNull (GameObject.Find ("BatModel"));
		Run ("click Next");
		Assert.Equal ("Locked", Lbl ("lblName").Text);
		Assert.NotNull (GameObject.Find ("LockedModel"));
		Run ("click Previous");
		Assert.Equal ("Bat", Lbl ("lblName").Text);
		Run ("click AlmanacHome");
		Assert.Null (Host.Shown ("AlmanacPanel"));
		Assert.Null (GameObject.Find ("BatModel"));
		Assert.NotNull (Host.Shown ("MainPanel"));
		Assert.Equal ("sound: MenuNew", lstOut[lstOut.Count - 1]);

		// Past the last entry, Next stays on it.
		PlayerPrefs.SetInt ("CakeWalkEasyCompleted", 1);
		PlayerPrefs.SetInt ("Level2EasyCompleted", 1);
		// The restart lets the new run read both completion prefs, so the almanac goes beyond the
		// locked entry and ends on Destroyer.
		Host.Start (lstOut.Add);
		Run ("load MainMenu", "click Next", "click Next", "click Next", "click Next", "click Next");
		Assert.Equal ("Destroyer", Lbl ("lblName").Text);
	}

	[Fact]
	public void SettingsSliderSetsItsLabelWithASoundAndTheCheckboxShowsItsObject () {
		Run ("load MainMenu", "wait 0.5");
		Assert.Equal ("60", Lbl ("lblFPS").Text);
		// Counting before the slide keeps the menu's earlier MenuNext sounds out of the check.
		int intSounds = Count ("sound: MenuNext");
		Run ("wait 0.5", "slide FPSSlider 45");
		Assert.Equal ("45", Lbl ("lblFPS").Text);
		Assert.Equal (intSounds + 1, Count ("sound: MenuNext"));
		Run ("check ShowFPS on");
		Assert.NotNull (GameObject.Find ("FPSCounter"));
		Run ("check ShowFPS off");
		Assert.Null (GameObject.Find ("FPSCounter"));
	}

	[Fact]
	public void StoryBoardPagesThroughAndDoneOnTheLastLoadsCakeWalk () {
		Run ("load StoryBoard");
		Assert.NotNull (GameObject.Find ("Page1Art"));
		Assert.Null (GameObject.Find ("Page2Art"));
		Assert.Null (Host.Shown ("Previous"));
		Run ("click Next");
		Assert.Equal ("Then the creeps came from the dark.", Lbl ("lblStory").Text);
		Assert.NotNull (GameObject.Find ("Page2Art"));
		Assert.NotNull (Host.Shown ("Previous"));
		Run ("click Next");
		Assert.Null (Host.Shown ("Next"));
		Run ("click Done");
		Assert.Equal ("CakeWalk", Application.loadedLevelName);
	}

	[Fact]
	public void AdsScreenShowsALoadedAdAndQuitAppearsAfterSevenSeconds () {
		// An ad is cached before the load so the Ads scene has one to show.
		Appodeal.cache (1);
		Run ("load Ads");
		Assert.Contains ("ad: 1", lstOut);
		Run ("click Quit");
		// Before 7 s the Quit button is not shown, and the host answers the click with an error
		// line.
		Assert.Contains ("no shown control: Quit", lstOut);
		Run ("wait 7", "click Quit");
		Assert.Equal ("CakeWalk", Application.loadedLevelName);
	}

	[Fact]
	public void SceneHelpersActivateLateAnimateLateShootAndPinch () {
		Assert.Null (GameObject.Find ("TapHint"));
		// In the scene the host starts in, TapHint is switched on only after a delay.
		Run ("wait 1.6");
		Assert.NotNull (GameObject.Find ("TapHint"));

		Run ("load MainMenu");
		Animator anim = Get<Animator> ("TitleArt");
		Assert.False (anim.enabled);
		Run ("wait 1.1");
		Assert.True (anim.enabled);

		Run ("shot");
		Assert.Equal (1, Count ("screenshot: Screenshot.png x2"));

		Run ("pinch 20");
		Assert.Equal (70, Camera.main.fieldOfView, 3);
		Run ("pinch -150");
		// A large inward pinch stops at a field of view of 0.1 instead of going lower.
		Assert.Equal (0.1f, Camera.main.fieldOfView, 3);
	}
}
