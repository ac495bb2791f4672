using UnityEngine;
using System.Collections;

/// <summary>
/// A tower. At an interval that shortens with intAttackLevel, the closest live monster within
/// fltRadius becomes objEnemy and takes fltDamage.
/// </summary>
public class Player : MonoBehaviour {
	public enum PlayerType {
		Knight,
		Druid,
		Dragon,
		Wizard
	}
	public PlayerType playerType;
	public int intLevelUpPoints = 2;
	public int intTotalValue;
	public bool blnCursed;
	public bool blnDoomed;
	public bool blnShowRadius;
	public GameObject objRadius;
	public float fltTimeToUnCurse;
	public float fltDamage;
	public float fltRadius;
	public float fltFullDamage;
	public float fltDamage2;
	public float fltDamage3;
	public float fltFullRadius;
	public float fltRadiusIncrease;
	public int intAttackLevel = 1;
	public float fltWeaponSize = 1;
	public float fltWeaponIncrease;
	public GameObject objWeapon;
	public GameObject objEnemy;
	public float fltAttackInterval = 1f;
	public float fltPanicTime = 2f;
	private float fltNextAttack;
	private float fltPanicUntil;
	private LayerMask lmEnemy;
	private AudioMaster am;

	void Awake () {
		am = GameObject.Find ("AudioManager").GetComponent<AudioMaster>();
		lmEnemy = LayerMask.GetMask ("Enemy", "DruidShadow", "DragonShadow", "KnightShadow");
		UpdateStats ();
	}

	/// <summary>
	/// Damage and radius go back to their full values, as bought with the level-ups.
	/// </summary>
	public void UpdateStats () {
		fltDamage = fltFullDamage;
		fltRadius = fltFullRadius;
	}

	/// <summary>
	/// The curse lasts fltTimeToUnCurse seconds, which the caller sets right after this call.
	/// </summary>
	public void SetCurse () {
		blnCursed = true;
		StopCoroutine ("UnCurse");
		StartCoroutine ("UnCurse");
	}

	IEnumerator UnCurse () {
		yield return null;
		yield return new WaitForSeconds (fltTimeToUnCurse);
		blnCursed = false;
		UpdateStats ();
	}

	public void PlayerPanic () {
		fltPanicUntil = Time.time + fltPanicTime;
		objEnemy = null;
	}

	public void StopRadius () {
		blnShowRadius = false;
		objRadius.SetActive (false);
	}

	void Update () {
		if (Time.time < fltNextAttack || Time.time < fltPanicUntil) {
			return;
		}
		fltNextAttack = Time.time + fltAttackInterval / intAttackLevel;
		Attack ();
	}

	void Attack () {
		Enemy eClosest = null;
		foreach (Collider col in Physics.OverlapSphere (transform.position, fltRadius, lmEnemy)) {
			Enemy e = col.GetComponent<Enemy>();
			if (e == null || e.fltHealth <= 0 || e.blnInvisible || e.pb == null) {
				continue;
			}
			if (eClosest == null || Vector3.Distance (e.transform.position, transform.position) < Vector3.Distance (eClosest.transform.position, transform.position)) {
				eClosest = e;
			}
		}
		if (eClosest == null) {
			objEnemy = null;
			return;
		}
		objEnemy = eClosest.gameObject;
		eClosest.fltHealth -= fltDamage;
		eClosest.pb.Value = eClosest.fltHealth;
		eClosest.blnHit = true;
		eClosest.PlayHit ();
		switch (playerType) {
		case PlayerType.Knight:
			am.PlayKnightAttack1 ();
			// The sword swings onto the monster, so a monster that reacts to it feels the blow.
			objWeapon.transform.position = eClosest.transform.position;
			StartCoroutine (ReturnWeapon ());
			break;
		case PlayerType.Druid:
			am.PlayDruidAttack1 ();
			break;
		case PlayerType.Dragon:
			am.PlayDragonAttack ();
			break;
		case PlayerType.Wizard:
			am.PlayWizardAttack1 ();
			break;
		}
	}

	IEnumerator ReturnWeapon () {
		yield return null;
		objWeapon.transform.localPosition = Vector3.zero;
	}
}
