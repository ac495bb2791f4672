/*
 * Plays the level's waves. Each EnemyArray entry is one wave with four lanes, each a creep prefab,
 * a target, a count, a health value and a spawn interval. Start counts and snapshots the creep
 * counts, sets the first countdown and then applies upgrades and difficulty once. Update waits for
 * fltTimeToResume, lets each lane spawn one creep per interval until its count is zero, and when
 * all four lanes are done moves to the next wave, refills and strengthens the waves if blnLooping,
 * or else polls until no enemies are left and calls stats.LevelOver. SetTime refreshes the
 * countdown label every second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyArray {
	/// <summary>
	/// Handed to the spawned enemy's LootSpawn.intAdditionalCoins.
	/// </summary>
	public  int intAdditionalGold;
	/// <summary>
	/// Extra seconds added to the break before this wave starts.
	/// </summary>
	public float fltAdditionalWaitTime;
	public GameObject objCreep1;
	public GameObject objTarget1;
	/// <summary>
	/// Creeps left to spawn; Update counts it down as creeps appear.
	/// </summary>
	public int intCreep1;
	public float fltHealth1;
	/// <summary>
	/// Seconds between two spawns in this lane.
	/// </summary>
	public float fltTimeToSpawn1;
	public GameObject objCreep2;
	public GameObject objTarget2;
	public int intCreep2;
	public float fltHealth2;
	public float fltTimeToSpawn2;
	public GameObject objCreep3;
	public GameObject objTarget3;
	public int intCreep3;
	public float fltHealth3;
	public float fltTimeToSpawn3;
	public GameObject objCreep4;
	public GameObject objTarget4;
	public int intCreep4;
	public float fltHealth4;
	public float fltTimeToSpawn4;
	/// <summary>
	/// Counts saved by CountCreeps before any spawning, used to refill the lanes when looping.
	/// </summary>
	public int IntOriginalCreep1;
	public int IntOriginalCreep2;
	public int IntOriginalCreep3;
	public int IntOriginalCreep4;
}

public class EnemySpawner : MonoBehaviour {
	/// <summary>
	/// Index of the current wave in objEnemyArray.
	/// </summary>
	public int intLevel;
	/// <summary>
	/// Last valid index, Length - 1.
	/// </summary>
	public int intLevelEnd;
	/// <summary>
	/// Wave number shown on the label; keeps rising while intLevel wraps back when looping.
	/// </summary>
	public int intFakeLevel = 1;
	public Stats stats;

	public GameObject objStart1;
	public GameObject objStart2;
	public GameObject objStart3;
	public GameObject objStart4;
	/// <summary>
	/// Absolute time of each lane's next spawn; they start at 0 and are not reset between waves, so
	/// a lane spawns as soon as a wave starts once its last interval has passed.
	/// </summary>
	private float fltTimeToWait1;
	private float fltTimeToWait2;
	private float fltTimeToWait3;
	private float fltTimeToWait4;
	/// <summary>
	/// Set when a lane finds its count at zero; the wave ends only when all four are set.
	/// </summary>
	public bool blnCreep1Done;
	public bool blnCreep3Done;
	public bool blnCreep2Done;
	public bool blnCreep4Done;
	
	/// <summary>
	/// fltTimeToWait is the break before each wave; fltTimeToResume is the absolute time spawning
	/// resumes.
	/// </summary>
	public float fltTimeToWait;
	public float fltTimeToResume;
	
	public EnemyArray[] objEnemyArray;
	// Difficulty Increase

	public bool blnLooping;
	/// <summary>
	/// Fractions applied on each loop: a health modifier of 0.2 turns 100 into 120, a spawn
	/// modifier of 0.1 turns a 2 second interval into 1.8.
	/// </summary>
	public float fltHealthModifier;
	public float fltTimeToSpawnModifer;
	private bool blnSlowMonsters;
	private MonsterHealthSpawn ms;
	
	/// <summary>
	/// Counts are taken before difficulty scaling, and fltTimeToResume is set before
	/// DifficultyOffsetAndUpgrades adds its 5 seconds to it.
	/// </summary>
	void Start () {
		ms = GameObject.Find ("GUI").GetComponent <MonsterHealthSpawn>();
		stats = GameObject.Find ("Stats").GetComponent <Stats>();
		intLevel = 0;
		// An empty array gives -1, so Update returns at once.
		intLevelEnd = objEnemyArray.GetUpperBound(0);
		stats.intTotalCreeps = CountCreeps();
		
		fltTimeToResume = fltTimeToWait + Time.time;
		
		DifficultyOffsetAndUpgrades ();
	}
	
	/// <summary>
	/// The first label update comes a second later, after Start has found stats.
	/// </summary>
	void OnEnable () {
		StartCoroutine (SetTime());
	}
	
	/// <summary>
	/// Changes wave data in place by multiplying, so it must run only once; calling it again would
	/// scale the values twice.
	/// </summary>
	void DifficultyOffsetAndUpgrades () {
		PlayerData pd = GameObject.Find ("PlayerDataManager").GetComponent<PlayerData>();
		
		//Upgrades
		if (pd.blnMoreTime ) {
			fltTimeToWait += 5;
			fltTimeToResume += 5;
		}
		
		//Difficulty
		float fltCoinBonus = 1;
		float fltSpawnDelay = 1;
		float fltSpawnHealth = 1;
		// Easy turns a 2 second interval into 3 and 100 health into 75, or into 67.5 if the
		// weaker-monster upgrade first made it 90; any other value keeps Normal's factors of 1.
		switch (pd.intDifficulty) {
		case 0:			//Easy
			fltCoinBonus = 1.15f;
			fltSpawnDelay = 1.5f;			
			fltSpawnHealth = 0.75f;
			break;
		case 1:			//Normal
			break;
		case 2:			//Hard
			fltCoinBonus = 0.9f;
			fltSpawnDelay = 0.75f;
			fltSpawnHealth = 1.1f;
			break;
		}
		
		blnSlowMonsters = pd.blnMonsterSlower;
		// Rounded to whole coins: 100 becomes 115 on Easy and 90 on Hard.
		stats.intCoins = Mathf.RoundToInt (stats.intCoins * fltCoinBonus);
		
		for (int i=0; i <= objEnemyArray.GetUpperBound(0); i++) {
			//Adjust Monster Settings
			if (pd.blnMonsterGold) {
				objEnemyArray[i].intAdditionalGold ++;
			}
			if (pd.blnMonsterWeaker) {
				objEnemyArray[i].fltHealth1 *= 0.9F;
				objEnemyArray[i].fltHealth2 *= 0.9F;
				objEnemyArray[i].fltHealth3 *= 0.9F;
				objEnemyArray[i].fltHealth4 *= 0.9F;
			}
			
			//Adjust Difficulty
			if (objEnemyArray[i].objCreep1 != null) {
				objEnemyArray[i].fltTimeToSpawn1 = fltSpawnDelay * objEnemyArray[i].fltTimeToSpawn1;
				objEnemyArray[i].fltHealth1 = fltSpawnHealth * objEnemyArray[i].fltHealth1;
			}
			
			if (objEnemyArray[i].objCreep2 != null) {
				objEnemyArray[i].fltTimeToSpawn2 = fltSpawnDelay * objEnemyArray[i].fltTimeToSpawn2;
				objEnemyArray[i].fltHealth2 = fltSpawnHealth * objEnemyArray[i].fltHealth2;
			}
			
			if (objEnemyArray[i].objCreep3 != null) {
				objEnemyArray[i].fltTimeToSpawn3 = fltSpawnDelay * objEnemyArray[i].fltTimeToSpawn3;
				objEnemyArray[i].fltHealth3 = fltSpawnHealth * objEnemyArray[i].fltHealth3;
			}
			
			if (objEnemyArray[i].objCreep4 != null) {
				objEnemyArray[i].fltTimeToSpawn4 = fltSpawnDelay * objEnemyArray[i].fltTimeToSpawn4;
				objEnemyArray[i].fltHealth4 = fltSpawnHealth * objEnemyArray[i].fltHealth4;
			}
		}
		stats.UpdateStats ();
	}
	
	/// <summary>
	/// Returns the creeps in all waves and saves each lane's count for looping; it must run before
	/// any spawning lowers the counts.
	/// </summary>
	int CountCreeps () {
		int temp  = 0;
		for (int i=0;i < objEnemyArray.GetUpperBound(0) + 1;i++) {
			temp += objEnemyArray[i].intCreep1;
			temp += objEnemyArray[i].intCreep2;
			temp += objEnemyArray[i].intCreep3;
			temp += objEnemyArray[i].intCreep4;
			objEnemyArray[i].IntOriginalCreep1 = objEnemyArray[i].intCreep1;
			objEnemyArray[i].IntOriginalCreep2 = objEnemyArray[i].intCreep2;
			objEnemyArray[i].IntOriginalCreep3 = objEnemyArray[i].intCreep3;
			objEnemyArray[i].IntOriginalCreep4 = objEnemyArray[i].intCreep4;
		}
		return temp;
	}
	/// <summary>
	/// Shows the seconds until fltTimeToResume, rounded and never below 0, with a leading zero
	/// under 10 (7.4 shows "07"), then starts itself again.
	/// </summary>
	IEnumerator SetTime () {
		yield return new WaitForSeconds (1);
		float fltTimeLeft = Mathf.Max (Mathf.Round ((fltTimeToResume - Time.time)), 0);
		if (fltTimeLeft < 10 ) {
			stats.lblTime.Text = "0" + fltTimeLeft.ToString();
		}else {
			stats.lblTime.Text = fltTimeLeft.ToString();
		}
		StartCoroutine ("SetTime");
	}
	void Update () {
		
		// Reached after the last wave when not looping; nothing more spawns.
		if (intLevel > intLevelEnd) {
			return;
		}
		if (fltTimeToResume  <  Time.time) {
			
			if (intFakeLevel < 10) {
				stats.lblWave.Text = "0" + intFakeLevel.ToString();
			}else {
				stats.lblWave.Text = intFakeLevel.ToString();
			}
			
			// A lane finds its count at zero only after its interval has passed, so it is marked
			// done one interval after its last spawn.
			if (!blnCreep1Done) {
				if (fltTimeToWait1 < Time.time) {
					if (objEnemyArray[intLevel].intCreep1 > 0) {
						Spawn (objEnemyArray[intLevel].objCreep1 , objStart1, objEnemyArray[intLevel].fltHealth1, objEnemyArray[intLevel].objTarget1, objEnemyArray[intLevel].intAdditionalGold);
						fltTimeToWait1 = Time.time + objEnemyArray[intLevel].fltTimeToSpawn1;
						objEnemyArray[intLevel].intCreep1 --;
					} else {
						blnCreep1Done = true;
					}
				}
			}
			if (!blnCreep2Done) {
				if (fltTimeToWait2 < Time.time) {
					if (objEnemyArray[intLevel].intCreep2 > 0) {
						Spawn (objEnemyArray[intLevel].objCreep2,objStart2 , objEnemyArray[intLevel].fltHealth2, objEnemyArray[intLevel].objTarget2,objEnemyArray[intLevel].intAdditionalGold);
						fltTimeToWait2 = Time.time + objEnemyArray[intLevel].fltTimeToSpawn2;
						objEnemyArray[intLevel].intCreep2 --;
					} else {
						blnCreep2Done = true;
					}
				}	
			}
			
			if (!blnCreep3Done) {
				if (fltTimeToWait3 < Time.time) {
					if (objEnemyArray[intLevel].intCreep3 > 0) {
						Spawn (objEnemyArray[intLevel].objCreep3,objStart3 , objEnemyArray[intLevel].fltHealth3, objEnemyArray[intLevel].objTarget3,objEnemyArray[intLevel].intAdditionalGold);
						fltTimeToWait3 = Time.time + objEnemyArray[intLevel].fltTimeToSpawn3;
						objEnemyArray[intLevel].intCreep3 --;
					} else {
						blnCreep3Done = true;
					}
				}	
			}
			
			if (!blnCreep4Done) {
				if (fltTimeToWait4 < Time.time) {
					if (objEnemyArray[intLevel].intCreep4 > 0) {
						Spawn (objEnemyArray[intLevel].objCreep4,objStart4 , objEnemyArray[intLevel].fltHealth4, objEnemyArray[intLevel].objTarget4,objEnemyArray[intLevel].intAdditionalGold);
						fltTimeToWait4 = Time.time + objEnemyArray[intLevel].fltTimeToSpawn4;
						objEnemyArray[intLevel].intCreep4 --;
					} else {
						blnCreep4Done = true;
					}
				}	
			}

			if (blnCreep1Done && blnCreep2Done && blnCreep3Done && blnCreep4Done && intLevel <= intLevelEnd) {
				blnCreep1Done = false;
				blnCreep2Done = false;
				blnCreep3Done = false;
				blnCreep4Done = false;
				intFakeLevel ++;
				intLevel ++;
				
				// Break before the next wave, including that wave's extra wait.
				if (intLevel <= intLevelEnd) {
					fltTimeToResume = fltTimeToWait + Time.time + objEnemyArray[intLevel].fltAdditionalWaitTime ;

				} else if ( intLevel > intLevelEnd && blnLooping) {
					for (int i=1; i <= objEnemyArray.GetUpperBound(0) ; i++) {
						if (objEnemyArray[i].objCreep1 != null) {
							objEnemyArray[i].fltTimeToSpawn1 -=  fltTimeToSpawnModifer * objEnemyArray[i].fltTimeToSpawn1;
							objEnemyArray[i].fltHealth1 += fltHealthModifier * objEnemyArray[i].fltHealth1;
							
							objEnemyArray[i].intCreep1 =  objEnemyArray[i].IntOriginalCreep1;
							stats.intTotalCreeps += objEnemyArray[i].IntOriginalCreep1;
						}
						if (objEnemyArray[i].objCreep2 != null) {
							objEnemyArray[i].fltTimeToSpawn2 -= fltTimeToSpawnModifer * objEnemyArray[i].fltTimeToSpawn2;
							objEnemyArray[i].fltHealth2 += fltHealthModifier * objEnemyArray[i].fltHealth2;
							
							objEnemyArray[i].intCreep2 = objEnemyArray[i].IntOriginalCreep2;
							stats.intTotalCreeps += objEnemyArray[i].IntOriginalCreep2;
						}
						
						if (objEnemyArray[i].objCreep3 != null) {
							objEnemyArray[i].fltTimeToSpawn3 -= fltTimeToSpawnModifer * objEnemyArray[i].fltTimeToSpawn3;
							objEnemyArray[i].fltHealth3 += fltHealthModifier * objEnemyArray[i].fltHealth3;
							
							objEnemyArray[i].intCreep3 = objEnemyArray[i].IntOriginalCreep3;
							stats.intTotalCreeps += objEnemyArray[i].IntOriginalCreep3;
						}
						
						if (objEnemyArray[i].objCreep4 != null) {
							objEnemyArray[i].fltTimeToSpawn4 -= fltTimeToSpawnModifer * objEnemyArray[i].fltTimeToSpawn4;
							objEnemyArray[i].fltHealth4 += fltHealthModifier * objEnemyArray[i].fltHealth4;
							
							objEnemyArray[i].intCreep4 = objEnemyArray[i].IntOriginalCreep4;
							stats.intTotalCreeps += objEnemyArray[i].IntOriginalCreep4;
						}
					}
					
					
					intLevel = 1;		// start from two (1st is prep)
					fltTimeToResume = fltTimeToWait + Time.time +  objEnemyArray[intLevel].fltAdditionalWaitTime;
				} else {
					StopCoroutine ("SetTime");
					StartCoroutine (CheckIfOver ());
				}
			}
		}
	}
	
	/// <summary>
	/// Checks once a second; FindGameObjectsWithTag returns only active objects, so enemies back in
	/// the pool are not counted.
	/// </summary>
	IEnumerator CheckIfOver () {
		yield return new WaitForSeconds (1);
		GameObject[] objEnemies = GameObject.FindGameObjectsWithTag ("Enemy");
		if ( objEnemies.Length == 0) {
			stats.LevelOver ();
		} else {
			StartCoroutine (CheckIfOver());
		}
	}
	
	/// <summary>
	/// Points wave lanes and live enemies that aim at oldTarget to a random entry of NewTargets;
	/// the int Random.Range excludes its upper bound, so total + 1 lets every entry be picked, and
	/// each lane picks on its own.
	/// </summary>
	public void ReMapTargets (GameObject oldTarget, GameObject[] NewTargets) {
		int total = NewTargets.GetUpperBound (0);
		
		for (int i=0;i <= intLevelEnd; i++) {
			
			if (objEnemyArray[i].objTarget1 == oldTarget) {
				objEnemyArray[i].objTarget1 = NewTargets[Random.Range (0, total + 1)];
			}
			
			if (objEnemyArray[i].objTarget2 == oldTarget) {
				objEnemyArray[i].objTarget2 = NewTargets[Random.Range (0, total + 1)];
			}
			
			if (objEnemyArray[i].objTarget3 == oldTarget) {
				objEnemyArray[i].objTarget3 = NewTargets[Random.Range (0, total + 1)];
			}
			
			if (objEnemyArray[i].objTarget4 == oldTarget) {
				objEnemyArray[i].objTarget4 = NewTargets[Random.Range (0, total + 1)];
			}
		}
		
		GameObject[] objTemp = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject obj in objTemp) {
			Enemy eTemp = obj.GetComponent <Enemy>();
			if (eTemp.aiPath.target == oldTarget.transform) {
				eTemp.aiPath.target =  NewTargets[Random.Range (0, total +1)].transform;
				eTemp.aiPath.SearchPath ();		//redo path
			}
		}
		// Every GreenGemPath chaser gets the new target list, but only those chasing oldTarget are
		// forced to choose again.
		objTemp = GameObject.FindGameObjectsWithTag ("PathEvent");
		foreach (GameObject obj in objTemp) {
			if (obj.name.Contains ("GreenGemPath")) {
				EffectPathChaser ePC = obj.GetComponent <EffectPathChaser>();
				ePC.objHeart = NewTargets;
				if (ePC.aiPath.target == oldTarget.transform) {
					ePC.ForceEvaluate ();
				}
			}
		}
	} 
	/// <summary>
	/// Ends the level early: creeps not yet spawned from the current wave on are taken off the
	/// total, and every live enemy gets health -1 so its own Update runs the death path. With all
	/// lanes done, looping off and fltTimeToResume at 0, the next Update moves intLevel past the
	/// end and starts CheckIfOver.
	/// </summary>
	public void EndLevel () {
		for (int i = intLevel; i <= intLevelEnd; i++) {
			stats.intTotalCreeps -= objEnemyArray[i].intCreep1 ;
			stats.intTotalCreeps -= objEnemyArray[i].intCreep2 ;
			stats.intTotalCreeps -= objEnemyArray[i].intCreep3 ;
			stats.intTotalCreeps -= objEnemyArray[i].intCreep4 ;
		}
		intLevel = intLevelEnd;
		
		blnCreep1Done = true;
		blnCreep2Done = true;
		blnCreep3Done = true;
		blnCreep4Done = true;
		
		blnLooping = false;
		
		GameObject [] objTemp = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject obj in objTemp) {
			Enemy eTemp = obj.GetComponent <Enemy>();
			eTemp.fltHealth = -1;
		}
		fltTimeToResume = 0;
		CheckIfOver ();
	}
	
	/// <summary>
	/// If the pool returns null nothing spawns, while Update still lowers that lane's count.
	/// </summary>
	void Spawn (GameObject objSpawnEnemy, GameObject objSpawnPoint, float fltHealth, GameObject objTarget,int intMoreGold ) {
		GameObject spawnTemp = CFX_SpawnSystem.GetNextActiveObject(objSpawnEnemy, true);
		if (spawnTemp != null) {
			stats.am.PlaySpawn ();
			spawnTemp.transform.position = objSpawnPoint.transform.position;
			Enemy eTemp = spawnTemp.GetComponent<Enemy> ();
			if (eTemp.enemySpawner == null) {
				eTemp.enemySpawner = transform.GetComponent<EnemySpawner> ();
			}
			eTemp.fltHealth = fltHealth;
			eTemp.objHeart = objTarget;
			spawnTemp.GetComponent <LootSpawn>().intAdditionalCoins = intMoreGold;
			// The bar is assigned but hidden until PlayHit shows it.
			ms.AssignPB(eTemp ,fltHealth);
			eTemp.pb.IsVisible = false;
			eTemp.fo.enabled = false;
		}
	}
}
