/*
 * Runs one pooled enemy from spawn to death or escape. Awake caches Stats and may lower the base
 * speed, and Start adds a hitbox, an AIPath aimed at objHeart and a path modifier on the Seeker.
 * Each frame Update either plays the death once and schedules Inactivate, or handles the hit
 * animation, the cold, reverse and poison timers, and takes hearts when the path is used up.
 * Inactivate sets blnDead before disabling the object, so the first Update after the pool
 * re-enables it calls ResetLife. The health bar pb and its follower fo come from the spawner
 * through MonsterHealthSpawn, and HideBar returns them there.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;

/// <summary>
/// Awake and Start run once per instance, so the speed change and the added components are not
/// repeated when the pool reuses the object.
/// </summary>
public class Enemy : MonoBehaviour {
	/// <summary>
	/// Passed to AudioMaster.PlayMonsterHit to pick the hit sound.
	/// </summary>
	public enum EnemyType {
		Skeleton,
		Bat,
		Wolf,
		Orc,
		Ghost,
		Squid,
		Dragon,
		Demon,
		Destroyer,
		Mummy,
		Troll,
		Zombie,
		Shadow
	}
	public float fltSpeed;
	public float fltHealth;
	public Stats stats;
	public Animator animator;
	public bool blnHit;
	public AIPath aiPath;
	/// <summary>
	/// Seconds Inactivate waits after death before disabling the object.
	/// </summary>
	public float fltWaitToInactivate;
	public Seeker seeker;
	public bool blnDead;
	public EnemySpawner enemySpawner;
	public GameObject objHeart;             //points to heart before finding path
	public bool blnProtected;
	public bool blnInvisible;
	public bool blnZombie;							//zombie shouldn't count towards stats
	public bool blnBoss;
	public int intTotalHeartsToTake;
	public bool blnReversed;
	/// <summary>
	/// Time.time at which Update ends the reversal and aims the path back at objHeart.
	/// </summary>
	public float fltStopReverse;
	public bool blnGetFocus;			//shadow monster redirect to active skill
	//Status Modifiers
	public bool blnCold;
	public bool blnFire;
	public bool blnPoison;
	/// <summary>
	/// The three fltTime fields hold absolute Time.time values at which each effect ends.
	/// </summary>
	public float fltTimeCold;
	public float fltTimeFire;
	public float fltTimePoison;
	/// <summary>
	/// Time.time of the next poison tick; PoisonEffect moves it forward by fltPoisonInterval after
	/// each tick.
	/// </summary>
	public float fltTimePoisonDamage;
	public float fltPoisonInterval;
	public float fltPoisonIntervalDamage;
	
	//LootSpawn
	public GameObject objLootSpawn;
	public LootSpawn lootSpawn;
	public EnemyType et;
	private AudioMaster am;
	public MonsterHealthSpawn ms;
	public dfProgressBar pb;
	public dfFollowObject fo;

	/// <summary>
	/// Runs before Start copies fltSpeed into aiPath.speed, so the reduced value is used from the
	/// first move; 5 becomes 4.5.
	/// </summary>
	void Awake () {
		stats = GameObject.Find ("Stats").GetComponent <Stats>();

		//Difficulty Bonus slightly slow down all monsters
		if (stats.pd.blnMonsterSlower) {
			fltSpeed *= 0.9f;
		}
	}
	/// <summary>
	/// aiPath is added in Start, so on the first enable it is null unless set in the inspector; on
	/// reuse the 9999 keeps the end-of-path check in Update (&lt;= 1) from firing before a new path
	/// exists.
	/// </summary>
	void OnEnable () {
		//To fix issue where Monsters spawn without a path, we do path finding over instead.
		if (aiPath != null) {
			aiPath.totalPointsRemaining = 9999;
			StartCoroutine (ResetPath());
		}
	}
	/// <summary>
	/// Waits to end of frame so that objHeart, which Spawn assigns after taking the object from the
	/// pool, is set before it becomes the target.
	/// </summary>
	IEnumerator ResetPath () {
		yield return new WaitForEndOfFrame();
		if (aiPath.target != objHeart.transform) {
			aiPath.target = objHeart.transform;
		}	
		aiPath.enabled = true;
	}
	// Use this for initialization
	void Start () {
		ms = GameObject.Find ("GUI").GetComponent <MonsterHealthSpawn>();
		am = GameObject.Find ("AudioManager").GetComponent <AudioMaster>();
		lootSpawn = GetComponent <LootSpawn>();
		
		// Created at runtime; Ghost looks up this CapsuleCollider to switch it off while
		// invisible.
		CapsuleCollider colHitBox = gameObject.AddComponent<CapsuleCollider>();
		colHitBox.radius = 0.5f;
		colHitBox.height = 0.5f;
		colHitBox.center = new Vector3 (0,0.5f,0);


		// Same placeholder count as OnEnable, so Update does not see a finished path before the
		// first search returns.
		aiPath = gameObject.AddComponent<AIPath> ();
		aiPath.repathRate = 13;
		aiPath.totalPointsRemaining = 9999;
		aiPath.target = objHeart.transform;
		aiPath.speed = fltSpeed;
		aiPath.turningSpeed = 5F;
		StartCoroutine (ResetPath ());
		aiPath.pickNextWaypointDist = 1.0f;
		seeker = transform.GetComponent<Seeker>();
		// The penalty is set again after registering; the Seeker holds the same object, so
		// priority 2 and penalty 300 are the values it uses.
		AlternativePath alternativePath = gameObject.AddComponent<AlternativePath>();
        alternativePath.penalty = 0;
        seeker.RegisterModifier(alternativePath);
        alternativePath.priority = 2;
        alternativePath.penalty = 300;
		animator = transform.GetComponent<Animator>();
	}
	
	void Update () {
	
		// Protection lasts at most until the next Update after it is set.
		if (blnProtected) {
			blnProtected = false;
		}
		// Only Inactivate sets blnDead, so this is the first frame after a reuse; it skips all
		// other checks for that frame.
		if (blnDead) {
			blnDead = false;
			ResetLife();
		}else {
		
		if (fltHealth <= 0) {
			// The Dead animator flag makes this block run once, while the outer branch keeps
			// running every frame the health stays at zero or below.
			if (!animator.GetBool ("Dead")) {
				HideBar ();
				am.PlayMonsterHit (et);
				if (!blnZombie) {
					stats.intKills ++;
				}
				stats.UpdateStats ();
				lootSpawn.SpawnLoot ();
				objHeart = null;
				// Compares path progress with half the path: with 40 points, 15 remaining sets
				// blnKillMoreHalf, 25 sets blnKillLessHalf, and exactly 20 sets neither.
				if (aiPath.totalPointsRemaining < (int)(aiPath.totalPoints/2)){
					stats.blnKillMoreHalf = true;
				} else if (aiPath.totalPointsRemaining > (int)(aiPath.totalPoints/2)){
					stats.blnKillLessHalf = true;
				}
				aiPath.totalPointsRemaining = 999;
				aiPath.target = null;
				animator.SetBool ("Dead", true);
			}
			// Runs every frame while dead, starting another Inactivate each time; the first one to
			// finish disables the object, which stops the rest.
			if (!blnZombie) {
				StartCoroutine (Inactivate ());
			}
			aiPath.canMove = false;
			blnHit = false;
		} else {
			// Hit stays set in the animator until ResetHit or ResetLife clears it.
			if (blnHit && !animator.GetBool ("Hit")) {
					animator.SetBool ("Hit", true);
					blnHit = false;
			}
			if (blnCold) {
				ColdEffect();
			}
			
			if (blnReversed && Time.time > fltStopReverse) {
				blnReversed = false;
				aiPath.target = objHeart.transform;
			}
			
			if (blnPoison) {
				PoisonEffect ();
			}
			
			// Path used up: a normal enemy takes one heart, a boss takes intTotalHeartsToTake
			// capped at the hearts left, so 2 hearts and 3 to take gives 0.
			if (aiPath.totalPointsRemaining <= 1) {
				stats.am.PlayLoseHeart();
				if (!blnBoss) {
					stats.intHearts --;
					stats.intLost ++;
					stats.UpdateStats ();
				} else {
					int temp = Mathf.Min (stats.intHearts, intTotalHeartsToTake);		//should never be less than zero, but just in case.
					stats.intLost ++;
					stats.intHearts -= temp;
				}
				HideBar ();
				// Disabled without setting blnDead, so the next reuse does not go through
				// ResetLife; OnEnable resets the path count instead.
				aiPath.enabled = false;
				gameObject.SetActive (false);
				stats.UpdateStats ();
			}
		}}
	}
	
	public void HideBar () {
		// Refills and hides the bar, moves it off screen and hands it back to MonsterHealthSpawn
		// under this instance's ID.
		pb.Value = pb.MaxValue; 
		pb.IsVisible = false;
		fo.enabled = false;
		pb.transform.position = new Vector2 (-50f, -50f);
		ms.ClearPB (GetInstanceID(), pb);
	}
	
	public void ShowBar () {
		fo.enabled = true;
		pb.IsVisible = true;
	}
	
	public void TempHideBar () {
		fo.enabled = false;
		pb.IsVisible = false;
	}
	
	/// <summary>
	/// Started and stopped by name in PlayHit, so each new hit restarts the 1.5 second delay.
	/// </summary>
	IEnumerator HideBarAfterHit () {
		yield return new WaitForSeconds (1.5f);
		TempHideBar ();
	}
	
	/// <summary>
	/// Undoes the death state; 1000 remaining points holds off the end-of-path check until a new
	/// path is found.
	/// </summary>
	void ResetLife () {
		animator.SetBool ("Dead", false);
		animator.SetBool ("Hit", false);
		aiPath.target = objHeart.transform;
		aiPath.totalPointsRemaining = 1000;
		aiPath.canMove = true;
		aiPath.speed = fltSpeed;
	}
	
	void ResetHit () {
		animator.SetBool ("Hit", false);
	}
	
	IEnumerator Inactivate () {
		yield return new WaitForSeconds (fltWaitToInactivate);
		blnDead = true;
		aiPath.enabled = false;
		gameObject.SetActive (false);
	}
	
	public void PlayHit () {
		ShowBar ();
		StopCoroutine ("HideBarAfterHit");
		StartCoroutine ("HideBarAfterHit");
		am.PlayMonsterHit (et);
		
		
	}
	
	/// <summary>
	/// The slow itself is applied elsewhere; once fltTimeCold passes, the base speed is restored.
	/// </summary>
	void ColdEffect () {
		if (blnCold && Time.time > fltTimeCold) {
			aiPath.speed = fltSpeed;
			blnCold = false;
		}
	}
	
	/// <summary>
	/// Deals fltPoisonIntervalDamage once per fltPoisonInterval until fltTimePoison: with interval
	/// 1, damage 5 and end at 10, ticks at ready times up to 10 each take 5 health and update the
	/// bar.
	/// </summary>
	void PoisonEffect () {
		if (blnPoison && Time.time < fltTimePoison) {
			if (Time.time <= fltTimePoison && Time.time >= fltTimePoisonDamage) {
				fltHealth -= fltPoisonIntervalDamage;
				pb.Value = fltHealth;
				fltTimePoisonDamage = Time.time + fltPoisonInterval;
			}
		} else if (blnPoison && Time.time > fltTimePoison) {
			blnPoison = false;
		}

	}
}
