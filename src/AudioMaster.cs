/*
 * Central sound player that survives scene loads and is found by name by other scripts. Each
 * public Play method returns at once when muted or when its own flag is already set; otherwise it
 * starts PlaySound and sets the flag. PlaySound plays the clip at the end of the frame and then
 * starts ResetSounds, which clears every flag 0.1725 s later. The flags therefore throttle
 * repeats: ten coin pickups in one frame produce one coin sound. Because any reset clears all
 * flags, a sound can replay sooner if another sound started shortly before it.
 */
using UnityEngine;
using System.Collections;

public class AudioMaster : MonoBehaviour 
{
	/// <summary>
	/// Read from PlayerPrefs in Awake; when true, every Play method exits without playing or
	/// setting a flag.
	/// </summary>
	public bool blnMute;
	/// <summary>
	/// Clips assigned in the Inspector; PlayDragonAttack picks randomly among the three dragon
	/// attack clips.
	/// </summary>
	public AudioClip DruidAttack1, DruidAttack2, KnightAttack1, KnightAttack2, KnightAttack3, WizardMagic1, WizardMagic2, WizardMagic3, DragonAttack1, DragonAttack2, DragonAttack3, BatHit, SkeletongHit, WolfHit, OrcHit, GhostHit, SquidHit, DragonHit, DemonHit, DestroyerHit, MummyHit, TrollHit, ZombieHit, ShadowHit, 
	GhostEffect1, GhostEffect2, DragonEffect, DemonEffect, SquidEffect, MummyEffect, ZombieEffect, DestroyerEffect1, DestroyerEffect2, BlackBatEffect, MenuNext, MenuNew, LoadLevel, AddToCart, Purchase, Cancel, Coins, Gems, PlaceTower, SellTower, UpgradeTower, UseGemOnPath, OpenMenu, CloseMenu,
	LoseHeart, NextWave, SpawnEnemy, Star1, Star2, Star3, LevelComplete, LevelFailed, VortexHit;
	/// <summary>
	/// Per-sound throttle flags, set when a sound starts and cleared together by ResetSounds;
	/// blnDragonAttack guards three clips at once.
	/// </summary>
	private bool blnSpawnEnemy, blnCoins, blnGems, blnDruidAttack1, blnDruidAttack2, blnKnightAttack1, blnKnightAttack2, blnKnightAttack3, blnWizardMagic1, blnDragonAttack, blnBatHit, blnSkeletongHit, blnWolfHit, blnOrcHit, blnGhostHit, blnSquidHit, blnDragonHit, blnDemonHit, blnDestroyerHit, blnMummyHit, 
	blnTrollHit, blnZombieHit, blnShadowHit, blnPlaceTower, blnSellTower, blnUpgradeTower, blnUseGemOnPath, blnLoseHeart, blnOpenMenu, blnCloseMenu, blnGhostEffect1, blnGhostEffect2, blnDragonEffect, blnDemonEffect, blnSquidEffect, blnMummyEffect, blnZombieEffect, 
	blnDestroyerEffect1, blnDestroyerEffect2, blnBlackBatEffect;
	/// <summary>
	/// The same kind of throttle flags, but public, so other scripts can read or set them directly.
	/// </summary>
	public bool blnMenuNext, blnMenuNew, blnLevelLoad, blnAddToCart, blnPurchase, blnCancel, blnNextWave, blnStar1, blnStar2, blnStar3, blnLevelComplete, blnLevelFailed, blnVortexHit;

	void Awake ()
	{
		// Keeps this object, its AudioSource and its flags alive across scene loads, so scripts in
		// any scene can find it by name.
		DontDestroyOnLoad (gameObject);

		// GetInt returns 0 for a missing key, so a fresh install starts unmuted; the preference is
		// read only here, so a later change needs blnMute set directly.
		if(PlayerPrefs.GetInt("Audio") == 1)
		{
			blnMute = true;
		}
		else
		{
			blnMute = false;
		}
	}

	IEnumerator ResetSounds ()
	{
		// Window during which repeated requests for an already started sound are dropped.
		yield return new WaitForSeconds(0.1725f);

		// Clears every flag, not only the flag of the sound that started this timer.
		blnDruidAttack1 = false;
		blnDruidAttack2 = false;
		blnKnightAttack1 = false;
		blnKnightAttack2 = false;
		blnKnightAttack3 = false;
		blnWizardMagic1  = false;
		blnDragonAttack = false;
		blnCoins = false;
		blnGems = false;
		blnBatHit = false;
		blnSkeletongHit = false;
		blnWolfHit = false;
		blnOrcHit = false;
		blnBatHit = false;
		blnSkeletongHit= false;
		blnWolfHit  = false;
		blnOrcHit  = false;
		blnGhostHit  = false;
		blnSquidHit  = false;
		blnDragonHit  = false;
		blnDemonHit  = false;
		blnDestroyerHit  = false;
		blnMummyHit  = false;
		blnTrollHit  = false;
		blnZombieHit  = false;
		blnShadowHit  = false;
		blnPlaceTower  = false;
		blnSellTower  = false;
		blnUpgradeTower  = false;
		blnUseGemOnPath  = false;
		blnLoseHeart = false;
		blnSpawnEnemy = false;
		blnOpenMenu = false;
		blnCloseMenu = false;
		blnGhostEffect1 = false;
		blnGhostEffect2 = false;
		blnDragonEffect = false;
		blnDemonEffect = false;
		blnSquidEffect = false;
		blnMummyEffect = false;
		blnZombieEffect = false;
		blnDestroyerEffect1 = false;
		blnDestroyerEffect2 = false;
		blnBlackBatEffect = false;
		blnMenuNext = false;
		blnMenuNew = false;
		blnLevelLoad = false;
		blnPurchase = false;
		blnAddToCart = false;
		blnCancel = false;
		blnNextWave = false;
		blnStar1 = false;
		blnStar2 = false;
		blnStar3 = false;
		blnLevelComplete = false;
		blnLevelFailed = false;
		blnVortexHit = false;
	}

	IEnumerator PlaySound(AudioClip audioClip)
	{
		// PlaySound yields before doing anything, so the caller's flag is already set when this
		// resumes and later calls in the same frame are rejected.
		yield return new WaitForEndOfFrame();
		// PlayOneShot lets clips overlap on one AudioSource, which has to be on this GameObject.
		GetComponent<AudioSource>().PlayOneShot(audioClip);
		// Each played clip starts its own reset timer, so several resets can be pending at once.
		StartCoroutine(ResetSounds());
	}

	public void PlayDruidAttack1()
	{
		if(blnDruidAttack1 || blnMute)return;

		// Setting the flag after StartCoroutine still blocks same-frame repeats, because PlaySound
		// reaches its first yield before playing anything.
		StartCoroutine(PlaySound(DruidAttack1));

		blnDruidAttack1 = true;
	}

	public void PlayDruidAttack2 ()
	{
		if(blnDruidAttack2 || blnMute)return;

		StartCoroutine(PlaySound(DruidAttack2));

		blnDruidAttack2 = true;
	}

	public void PlayKnightAttack1 ()
	{
		if(blnKnightAttack1 || blnMute)return;

		StartCoroutine(PlaySound(KnightAttack1));

		blnKnightAttack1 = true;
	}

	public void PlayKnightAttack2 ()
	{
		if(blnKnightAttack2 || blnMute)return;

		StartCoroutine(PlaySound(KnightAttack2));

		blnKnightAttack2 = true;
	}

	public void PlayKnightAttack3 ()
	{
		if(blnKnightAttack3 || blnMute)return;

		StartCoroutine(PlaySound(KnightAttack3));

		blnKnightAttack3 = true;
	}

	public void PlayWizardAttack1 ()
	{
		if(blnWizardMagic1 || blnMute)return;

		StartCoroutine(PlaySound(WizardMagic1));

		blnWizardMagic1 = true;
	}

	public void PlayDragonAttack ()
	{
		// One flag covers all three dragon attack clips, so only one of them plays per reset
		// window.
		if(blnDragonAttack || blnMute)return;

		// The integer overload of Range excludes its upper bound, giving 1, 2 or 3, one value per
		// case.
		int i = Random.Range(1,4);
		switch(i)
		{
		case 1:
			StartCoroutine(PlaySound(DragonAttack1));
			break;
		case 2:
			StartCoroutine(PlaySound(DragonAttack2));
			break;
		case 3:
			StartCoroutine(PlaySound(DragonAttack3));
			break;
		}
		// Set whichever case ran, since i is always 1, 2 or 3.
		blnDragonAttack = true;
	}

	public void PlayCoins ()
	{
		if(blnCoins || blnMute)return;

		StartCoroutine(PlaySound(Coins));

		blnCoins = true;
	}

	public void PlayGems ()
	{
		if(blnGems || blnMute)return;

		StartCoroutine(PlaySound(Gems));

		blnGems = true;
	}

	public void PlayPlaceTower ()
	{
		if(blnPlaceTower || blnMute)return;

		StartCoroutine(PlaySound(PlaceTower));

		blnPlaceTower = true;
	}

	public void PlaySellTower ()
	{
		if(blnSellTower || blnMute)return;

		StartCoroutine(PlaySound(SellTower));

		blnSellTower = true;
	}

	public void PlayUpgradeTower ()
	{
		if(blnUpgradeTower || blnMute)return;

		StartCoroutine(PlaySound(UpgradeTower));

		blnUpgradeTower = true;
	}

	public void PlayUseGem ()
	{
		if(blnUseGemOnPath || blnMute)return;

		StartCoroutine(PlaySound(UseGemOnPath));

		blnUseGemOnPath = true;
	}

	public void PlayLoseHeart ()
	{
		if(blnLoseHeart || blnMute)return;

		StartCoroutine(PlaySound(LoseHeart));

		blnLoseHeart = true;
	}

	public void PlaySpawn ()
	{
		if(blnSpawnEnemy || blnMute)return;

		StartCoroutine(PlaySound(SpawnEnemy));

		blnSpawnEnemy = true;
	}

	public void PlayOpenMenu ()
	{
		if(blnOpenMenu || blnMute)return;

		StartCoroutine(PlaySound(OpenMenu));

		blnOpenMenu = true;
	}

	public void PlayCloseMenu ()
	{
		if(blnCloseMenu || blnMute)return;

		StartCoroutine(PlaySound(CloseMenu));

		blnCloseMenu = true;
	}

	public void PlayDragonEffect ()
	{
		if(blnDragonEffect || blnMute)return;

		StartCoroutine(PlaySound(DragonEffect));

		blnDragonEffect = true;
	}

	public void PlayDemonEffect ()
	{
		if(blnDemonEffect || blnMute)return;

		StartCoroutine(PlaySound(DemonEffect));

		blnDemonEffect = true;
	}

	public void PlaySquidEffect ()
	{
		if(blnSquidEffect || blnMute)return;

		StartCoroutine(PlaySound(SquidEffect));

		blnSquidEffect = true;
	}

	public void PlayGhostEffect ()
	{
		// Uses blnGhostEffect1; PlayGhostEffect2 has its own flag, so both ghost effects can sound
		// in the same window.
		if(blnGhostEffect1 || blnMute)return;

		StartCoroutine(PlaySound(GhostEffect1));

		blnGhostEffect1 = true;
	}

	public void PlayGhostEffect2 ()
	{
		if(blnGhostEffect2 || blnMute)return;

		StartCoroutine(PlaySound(GhostEffect2));

		blnGhostEffect2 = true;
	}

	public void PlayMummyEffect ()
	{
		if(blnMummyEffect || blnMute)return;

		StartCoroutine(PlaySound(MummyEffect));

		blnMummyEffect = true;
	}

	public void PlayDestroyerEffect1 ()
	{
		if(blnDestroyerEffect1 || blnMute)return;

		StartCoroutine(PlaySound(DestroyerEffect1));

		blnDestroyerEffect1 = true;
	}

	public void PlayDestroyerEffect2 ()
	{
		if(blnDestroyerEffect2 || blnMute)return;

		StartCoroutine(PlaySound(DestroyerEffect2));

		blnDestroyerEffect2 = true;
	}

	public void PlayZombieEffect ()
	{
		if(blnZombieEffect || blnMute)return;

		StartCoroutine(PlaySound(ZombieEffect));

		blnZombieEffect = true;
	}

	public void PlayBlackBatEffect ()
	{
		if(blnBlackBatEffect || blnMute)return;

		StartCoroutine(PlaySound(BlackBatEffect));

		blnBlackBatEffect = true;
	}

	/// <summary>
	/// In the almanac, two Next clicks within 0.1725 s move two entries but play this sound once.
	/// </summary>
	public void PlayMenuNextSound()
	{
		if(blnMenuNext || blnMute)return;

		StartCoroutine(PlaySound(MenuNext));

		blnMenuNext = true;
	}

	public void PlayMenuNewSound()
	{
		if(blnMenuNew || blnMute)return;

		StartCoroutine(PlaySound(MenuNew));

		blnMenuNew = true;
	}

	public void PlayLoadLevelSound()
	{
		if(blnLevelLoad || blnMute)return;

		StartCoroutine(PlaySound(LoadLevel));

		blnLevelLoad = true;
	}

	public void PlayAddToCartSound()
	{
		if(blnAddToCart || blnMute)return;

		StartCoroutine(PlaySound(AddToCart));

		blnAddToCart = true;
	}

	public void PlayPurchaseSound()
	{
		if(blnPurchase || blnMute)return;

		StartCoroutine(PlaySound(Purchase));

		blnPurchase = true;
	}

	public void PlayCancelSound()
	{
		if(blnCancel || blnMute)return;

		StartCoroutine(PlaySound(Cancel));

		blnCancel = true;
	}

	public void PlayNextWave()
	{
		if(blnNextWave || blnMute)return;
		StartCoroutine(PlaySound(NextWave));
		blnNextWave = true;
	}

	public void PlayStar1Sound()
	{
		if(blnStar1 || blnMute)return;
		StartCoroutine(PlaySound(Star1));
		blnStar1 = true;
	}

	public void PlayStar2Sound()
	{
		if(blnStar2 || blnMute)return;
		StartCoroutine(PlaySound(Star2));
		blnStar2 = true;
	}

	public void PlayStar3Sound()
	{
		if(blnStar3 || blnMute)return;
		StartCoroutine(PlaySound(Star3));
		blnStar3 = true;
	}

	public void PlayLevelCompleteSound()
	{
		if(blnLevelComplete || blnMute)return;
		StartCoroutine(PlaySound(LevelComplete));
		blnLevelComplete = true;
	}

	public void PlayLevelFailedSound()
	{
		if(blnLevelFailed || blnMute)return;
		StartCoroutine(PlaySound(LevelFailed));
		blnLevelFailed = true;
	}

	public void PlayVortexHitSound()
	{
		if(blnVortexHit || blnMute)return;
		StartCoroutine(PlaySound(VortexHit));
		blnVortexHit = true;
	}

	/// <summary>
	/// Plays the hit sound for an enemy type, each type throttled by its own flag; an enum value
	/// with no case here plays nothing.
	/// </summary>
	public void PlayMonsterHit (Enemy.EnemyType et)
	{
		// Mute is checked once for every type before the switch.
		if(blnMute)return;

		switch(et)
		{
		case Enemy.EnemyType.Bat:
			if(blnBatHit)return;
			StartCoroutine(PlaySound(BatHit));
			blnBatHit = true;
			break;
		case Enemy.EnemyType.Orc:
			if(blnOrcHit)return;
			StartCoroutine(PlaySound(OrcHit));
			blnOrcHit = true;
			break;
		case Enemy.EnemyType.Skeleton:
			if(blnSkeletongHit)return;
			StartCoroutine(PlaySound(SkeletongHit));
			blnSkeletongHit = true;
			break;
		case Enemy.EnemyType.Wolf:
			if(blnWolfHit)return;
			StartCoroutine(PlaySound(WolfHit));
			blnWolfHit = true;
			break;
		case Enemy.EnemyType.Zombie:
			if(blnZombieHit)return;
			StartCoroutine(PlaySound(ZombieHit));
			blnZombieHit = true;
			break;
		case Enemy.EnemyType.Dragon:
			if(blnDragonHit)return;
			StartCoroutine(PlaySound(DragonHit));
			blnDragonHit = true;
			break;
		case Enemy.EnemyType.Ghost:
			if(blnGhostHit)return;
			StartCoroutine(PlaySound(GhostHit));
			blnGhostHit = true;
			break;
		case Enemy.EnemyType.Squid:
			if(blnSquidHit)return;
			StartCoroutine(PlaySound(SquidHit));
			blnSquidHit = true;
			break;
		case Enemy.EnemyType.Demon:
			if(blnDemonHit)return;
			StartCoroutine(PlaySound(DemonHit));
			blnDemonHit = true;
			break;
		case Enemy.EnemyType.Mummy:
			if(blnMummyHit)return;
			StartCoroutine(PlaySound(MummyHit));
			blnMummyHit = true;
			break;
		case Enemy.EnemyType.Shadow:
			if(blnShadowHit)return;
			StartCoroutine(PlaySound(ShadowHit));
			blnShadowHit = true;
			break;
		case Enemy.EnemyType.Destroyer:
			if(blnDestroyerHit)return;
			StartCoroutine(PlaySound(DestroyerHit));
			blnDestroyerHit = true;
			break;
		case Enemy.EnemyType.Troll:
			if(blnTrollHit)return;
			StartCoroutine(PlaySound(TrollHit));
			blnTrollHit = true;
			break;
		}
	}
}
