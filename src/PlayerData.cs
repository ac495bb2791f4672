using UnityEngine;

/// <summary>
/// The player's progress and the shop's perks, kept across scenes and in PlayerPrefs. One entry of
/// lda a level, in build order.
/// </summary>
public class PlayerData : MonoBehaviour {

	[System.Serializable]
	public class LevelDataArray {
		public string strLevel;
		public bool blnEasyCompleted, blnMediumCompleted, blnHardCompleted;
		public int intEasyStars, intMediumStars, intHardStars;
		public bool blnAchievement1, blnAchievement2, blnAchievement3;
	}

	public int intLevelToLoad;
	public int intDifficulty = 1;
	public int intAdRevenue;
	public int intCurrency;
	public int intShares;

	public bool blnMonsterSlower, blnMoreTime, blnMonsterGold, blnMonsterWeaker, blnOneAdditionalWizard;
	public bool blnRandomGem, blnRandomGem2, blnRandomGem3, blnMoreGold;
	public bool blnDragonUpgrades, blnDruidUpgrades, blnKnightUpgrades, blnWizardUpgrades;
	public bool blnCreditsReviewed;

	// What each thing earned is worth in currency.
	public int intStarReward = 10;
	public int intAchievementReward = 25;
	public int intCreditsReward = 50;
	public int intShareReward = 20;

	public LevelDataArray[] lda = new LevelDataArray[0];

	void Awake () {
		DontDestroyOnLoad (gameObject);
		intShares = PlayerPrefs.GetInt ("Shares");
		blnCreditsReviewed = PlayerPrefs.GetInt ("CreditsReviewed") == 1;
		foreach (LevelDataArray ld in lda) {
			ld.blnEasyCompleted = PlayerPrefs.GetInt (ld.strLevel + "EasyCompleted") == 1;
			ld.blnMediumCompleted = PlayerPrefs.GetInt (ld.strLevel + "MediumCompleted") == 1;
			ld.blnHardCompleted = PlayerPrefs.GetInt (ld.strLevel + "HardCompleted") == 1;
			ld.intEasyStars = PlayerPrefs.GetInt (ld.strLevel + "EasyStars");
			ld.intMediumStars = PlayerPrefs.GetInt (ld.strLevel + "MediumStars");
			ld.intHardStars = PlayerPrefs.GetInt (ld.strLevel + "HardStars");
			ld.blnAchievement1 = PlayerPrefs.GetInt (ld.strLevel + "Achievement1") == 1;
			ld.blnAchievement2 = PlayerPrefs.GetInt (ld.strLevel + "Achievement2") == 1;
			ld.blnAchievement3 = PlayerPrefs.GetInt (ld.strLevel + "Achievement3") == 1;
		}
		intCurrency = PlayerPrefs.GetInt ("Currency");
	}

	/// <summary>
	/// Works the currency out again from all that was earned, then saves the progress.
	/// </summary>
	public void RecalcCurrency () {
		int intEarned = 0;
		foreach (LevelDataArray ld in lda) {
			intEarned += (ld.intEasyStars + ld.intMediumStars + ld.intHardStars) * intStarReward;
			intEarned += ((ld.blnAchievement1 ? 1 : 0) + (ld.blnAchievement2 ? 1 : 0) + (ld.blnAchievement3 ? 1 : 0)) * intAchievementReward;
		}
		if (blnCreditsReviewed) {
			intEarned += intCreditsReward;
		}
		intEarned += intShares * intShareReward;
		intCurrency = intEarned;
		Save ();
	}

	void Save () {
		PlayerPrefs.SetInt ("Shares", intShares);
		PlayerPrefs.SetInt ("CreditsReviewed", blnCreditsReviewed ? 1 : 0);
		PlayerPrefs.SetInt ("Currency", intCurrency);
		foreach (LevelDataArray ld in lda) {
			PlayerPrefs.SetInt (ld.strLevel + "EasyCompleted", ld.blnEasyCompleted ? 1 : 0);
			PlayerPrefs.SetInt (ld.strLevel + "MediumCompleted", ld.blnMediumCompleted ? 1 : 0);
			PlayerPrefs.SetInt (ld.strLevel + "HardCompleted", ld.blnHardCompleted ? 1 : 0);
			PlayerPrefs.SetInt (ld.strLevel + "EasyStars", ld.intEasyStars);
			PlayerPrefs.SetInt (ld.strLevel + "MediumStars", ld.intMediumStars);
			PlayerPrefs.SetInt (ld.strLevel + "HardStars", ld.intHardStars);
			PlayerPrefs.SetInt (ld.strLevel + "Achievement1", ld.blnAchievement1 ? 1 : 0);
			PlayerPrefs.SetInt (ld.strLevel + "Achievement2", ld.blnAchievement2 ? 1 : 0);
			PlayerPrefs.SetInt (ld.strLevel + "Achievement3", ld.blnAchievement3 ? 1 : 0);
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Whether the level before this one in lda was finished on normal; the first level is always
	/// ready.
	/// </summary>
	public bool CheckMediumComplete (string strLevel) {
		for (int i = 1; i <= lda.GetUpperBound (0); i++) {
			if (lda[i].strLevel == strLevel) {
				return lda[i - 1].blnMediumCompleted;
			}
		}
		return true;
	}

	/// <summary>
	/// Whether that level was finished on any difficulty.
	/// </summary>
	public bool EnemyUnlockCheck (string strLevel) {
		foreach (LevelDataArray ld in lda) {
			if (ld.strLevel == strLevel) {
				return ld.blnEasyCompleted;
			}
		}
		return false;
	}
}
