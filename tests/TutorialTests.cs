/*
 * Walks the Tutorial scene from its intro pages through every guided step to the first wave. After
 * each player action it checks that the next step panel shows. The Step helper runs one command,
 * waits a second and asserts that the panel named Step plus the given name is visible, so each
 * call both performs a deed and confirms the advance.
 */
using UnityEngine;
using Xunit;

/// <summary>The tutorial, each step passing on its deed.</summary>
public class TutorialTests : LevelTest {

	void Step (string strCommand, string strNext) {
		Run (strCommand, "wait 1");
		Assert.NotNull (Host.Shown ("Step" + strNext));
	}

	[Fact]
	public void TutorialForcesEasyPagesThroughItsIntroAndPassesEachStepOnItsDeed () {
		Run ("load Tutorial");
		// Loading the tutorial sets the difficulty to 0.
		Assert.Equal (0, Get<PlayerData> ("PlayerDataManager").intDifficulty);
		Assert.Null (Host.Shown ("Achievements"));
		Run ("click Ready");
		Assert.NotNull (Host.Shown ("Intro1"));
		Assert.Null (Host.Shown ("BackTut"));
		Assert.Null (Host.Shown ("LearnAbout"));
		Run ("click Intro1");
		Assert.NotNull (Host.Shown ("Intro2"));
		// Two NextTut clicks reach Intro4, the last page, where NextTut is hidden.
		Run ("click NextTut", "click NextTut");
		Assert.NotNull (Host.Shown ("Intro4"));
		Assert.Null (Host.Shown ("NextTut"));
		Run ("click BackTut");
		Assert.NotNull (Host.Shown ("Intro3"));
		Run ("click PlayLevel");
		Assert.Null (Host.Shown ("TutorialPanel"));
		Assert.Null (Host.Shown ("Goal2"));
		Step ("click OK", "MoveCamera");
		Assert.Null (Host.Shown ("MainLabel"));
		Assert.Null (GameObject.Find ("EnemySpawner"));
		// Waiting alone does not pass the camera step; only the drag does.
		Step ("wait 1", "MoveCamera");
		Step ("drag 2 1", "ZoomCamera");
		Assert.Null (GameObject.Find ("BlueDiamond"));
		Step ("scroll 1", "PickUpGems");
		Assert.NotNull (GameObject.Find ("BlueDiamond"));
		Step ("tapworld -7 6", "PlaceDragon");
		Step ("tapworld -15 4", "PlaceDragon");
		Step ("click Dragon", "PlaceDruid");
		Place ("Druid", -15, -2);
		Step ("wait 0.1", "PlaceKnight");
		Place ("Knight", -13, 2);
		Step ("wait 0.1", "PlaceWizard");
		Place ("Wizard", -11, -2);
		Step ("wait 0.1", "PlaceWizardGems");
		// The first two red gems keep the wizard step open; the third advances it to UseGem.
		for (int i = 0; i < 2; i++) {
			Run ("tapworld -11 -2", "wait 0.2", "click Gems", "wait 0.1", "click RedGem", "wait 1");
			Assert.NotNull (Host.Shown ("StepPlaceWizardGems"));
		}
		Run ("tapworld -11 -2", "wait 0.2", "click Gems", "wait 0.1");
		Step ("click RedGem", "UseGem");
		Run ("tapworld 3 0", "wait 0.1");
		Step ("click BlueGem", "UpgradeTower");
		Run ("tapworld -13 2", "wait 0.2");
		Step ("click LevelUp", "SellTower");
		Run ("tapworld -13 2", "wait 0.2", "click Sell");
		Step ("click Yes", "BeginGame");
		Run ("click Begin", "wait 1");
		Assert.Null (Host.Shown ("TutorialSteps"));
		Assert.NotNull (GameObject.Find ("EnemySpawner"));
		Assert.Equal ("01", Text ("lblWave"));
	}
}
