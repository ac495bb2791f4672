/*
 * Drives a tower-destroying enemy. After the first enable, AttackTower repeats on a timer and
 * picks a tower: the nearest one, or a random one when blnRandomDestroyer is set. It claims the
 * tower through Player.blnDoomed so other destroyers skip it, then starts the Roar animation and
 * stops path movement. While roaring, Update turns the enemy toward the target. EndRoar restores
 * movement, and Attack fires a pooled weapon from objMouth at the claimed tower. Update also keeps
 * the spawner looping while any destroyer is alive, and pins the boss's health at 3000.
 */
using UnityEngine;
using System.Collections;


public class Destroyer : MonoBehaviour {
	public float fltTimeToWait;
	public Enemy enemyScript;
	public float fltRotationSpeed = 5f;
	public Vector3 v3Direction;
	public GameObject objWeapon;
	public GameObject objTowerTarget;
	public LayerMask lmPlayer;
	public GameObject objMouth;
	PlayerList pl;
	public bool blnRandomDestroyer = false;
	public float blnLowRNDValue = 5f;
	public float blnHighRNDValue = 30f;
	EnemySpawner es;
	ConfirmEvents ce;
	public bool blnNotFinal = false;
	public bool blnDaBoss = false; 
	public bool blnFirstLoad = false;
	// Use this for initialization
	//Does not attack a tower that is already being attacked
	void Start () {
		enemyScript = gameObject.transform.root.GetComponent<Enemy>();
		pl = GameObject.Find("PlayerList").GetComponent<PlayerList>();
		es = GameObject.Find("EnemySpawner").GetComponent<EnemySpawner>();
		ce = GameObject.Find("Confirm").GetComponent<ConfirmEvents>();
	}
	void OnEnable()
	{
		// The first OnEnable only sets the flag, so the attack loop and boss reset start from the
		// second enable onward.
		if (!blnFirstLoad)
		{
			blnFirstLoad = true;
			return;
		}
		StartCoroutine(AttackTower());
		if (blnDaBoss)
		{
			StartCoroutine(ResetPB());
		}
	}
	IEnumerator ResetPB()
	{
		// The fade distances are changed at the end of the frame, after this frame's other updates
		// have run.
		yield return new WaitForEndOfFrame();
		enemyScript.fo.fadeDistance = .1f;
		enemyScript.fo.hideDistance = .1f;
	}



	// Update is called once per frame
	void Update()
	{
		// Boss health is reset to 3000 every frame while it is zero or more, so damage is undone
		// unless one frame takes it below zero.
		if (blnDaBoss && enemyScript.fltHealth >= 0)
		{
			enemyScript.fltHealth = 3000;
		}
		// When this destroyer is dead and final, looping stays on only if some destroyer still has
		// health above zero. For example, with one at 0 and another at 50, blnLooping ends true.
		// The search also finds this destroyer, but its own health fails the check.
		if (enemyScript.fltHealth <= 0 && !blnNotFinal) {
			es.blnLooping = false;
			Destroyer[] destArray;
			 destArray = FindObjectsOfType(typeof(Destroyer)) as Destroyer[];
			for (int x = 0;x <= destArray.GetUpperBound(0);x++)
			{
				if (destArray[x].enemyScript.fltHealth > 0)
				{
					es.blnLooping = true;
				}
			}
		}
		else
		{
			// While roaring, hit reactions are cancelled and the enemy keeps turning toward its
			// target.
			if (enemyScript.animator.GetBool("Roar"))
			{
				enemyScript.blnHit = false;
				enemyScript.animator.SetBool("Hit", false);
				if (objTowerTarget != null)
				{
					RotateTransform(objTowerTarget.transform.position);
				}
			}
		}
	}
	IEnumerator AttackTower()
	{
		yield return new WaitForSeconds(fltTimeToWait);
		// The loop ends once health drops below zero; health of exactly 0 still starts another
		// cycle.
		if (enemyScript.fltHealth >= 0)
		{
			if (!blnRandomDestroyer)
			{
			GetClosestTower();
			}
			else
			{
				GetTower();
			}
			if (objTowerTarget != null)
			{
				
				enemyScript.animator.SetBool("Roar", true);
				enemyScript.aiPath.canMove = false;
			}
			// A random destroyer draws a fresh wait between blnLowRNDValue and blnHighRNDValue for
			// its next cycle.
			if (blnRandomDestroyer)
			{
				fltTimeToWait = UnityEngine.Random.Range(blnLowRNDValue,blnHighRNDValue);
			}
			
			StartCoroutine(AttackTower());
		}
	}
	void RotateTransform(Vector3 v3Target)
	{
		v3Direction = (v3Target - transform.position).normalized;
		Quaternion lookRotation = Quaternion.LookRotation(v3Direction);
		// Slerping by deltaTime times speed turns part of the way each frame, so the enemy eases
		// toward the target instead of snapping.
		transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * fltRotationSpeed);
	}
	void GetTower()
	{
		if (pl.retrieveCount(PlayerList.retrieveType.DruidAndDragonAndKnightAndWizard) != 0)
		{
			objTowerTarget = pl.GetPlayer(PlayerList.retrieveType.DruidAndDragonAndKnightAndWizard).gameObject;
		}
		else{
			objTowerTarget = null;
		}
		if (objTowerTarget == null)
		{
			return;
		}
		// A tower already doomed by another destroyer is dropped; otherwise this destroyer claims
		// it.
		if (objTowerTarget.GetComponent<Player>().blnDoomed)
		{
			objTowerTarget = null;
		}
		else
		{
			objTowerTarget.GetComponent<Player>().blnDoomed = true;
		}
	}
	void GetClosestTower()
	{
		if (pl.retrieveCount(PlayerList.retrieveType.DruidAndDragonAndKnight) != 0)
		{
			objTowerTarget = pl.GetClosestPlayer(PlayerList.retrieveType.DruidAndDragonAndKnight, transform.position).gameObject;
		}
		else{
			objTowerTarget = null;
		}
		if (objTowerTarget == null)
		{
			return;
		}
		Player PlayerScript = objTowerTarget.GetComponent<Player>();
		if (PlayerScript.blnDoomed)
		{
			objTowerTarget = null;
		}
		else
		{
			PlayerScript.blnDoomed = true;
		}

		// If the upgrade radial menu or the sell confirmation is open for the tower just claimed,
		// it is closed so the player can no longer act on that tower.
		if (enemyScript.stats._radialMenu.IsOpen && enemyScript.stats.upgradeScript.playerScript != null &&
		    PlayerScript.GetInstanceID() == enemyScript.stats.upgradeScript.playerScript.GetInstanceID())
		{
			enemyScript.stats._radialMenu.Close();
		}
		else if (ce.pnlConfirm.IsVisible)
		{
			if (ce.playerScript.GetInstanceID() == PlayerScript.GetInstanceID())
			{
				ce.CloseCE();
			}
		}
	}
	void EndRoar()
	{
		enemyScript.aiPath.canMove = true;
		enemyScript.animator.SetBool("Roar", false);
	}
	void Attack()
	{
		// With no target, for example because the nearest tower was already claimed, the nearest
		// tower is tried once more before giving up.
		if (objTowerTarget == null)
		{
			GetClosestTower();
			if (objTowerTarget == null)
			{
				return;
			}
		}
		GameObject objWeaponClone = CFX_SpawnSystem.GetNextActiveObject(objWeapon, true);
		enemyScript.stats.am.PlayDestroyerEffect1();
		objWeaponClone.transform.position = objMouth.transform.position;
		objWeaponClone.GetComponent<DestroyerWeapon>().objTarget = objTowerTarget;
		objTowerTarget.GetComponent<Player>().blnDoomed = true;
		// The target is cleared after firing, so the next cycle has to choose again.
		objTowerTarget = null;
	}
}
