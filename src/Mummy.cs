/*
 * When a KnightSword trigger touches the mummy, curses that sword's player: plays a sound, calls
 * SetCurse, sets the un-curse time and scales damage and radius by fltReduction, so 20 damage
 * becomes 15 at 0.75, then clears the player's current enemy.
 */
using UnityEngine;

public class Mummy : MonoBehaviour {
	
	private Enemy enemyScript;
	public float fltCurseTime = 3f;
	public float fltReduction = 0.75f;
	
	void Start () {
		enemyScript = GetComponent <Enemy>();
	}
	
	public GameObject GetNextObject (GameObject objObject) {
		objObject = CFX_SpawnSystem.GetNextActiveObject(objObject, true);
		return objObject;
	}
	
	public void CursePlayer (Player playerScript) {
		enemyScript.stats.am.PlayMummyEffect ();
		playerScript.SetCurse ();
		playerScript.fltTimeToUnCurse = fltCurseTime;
		playerScript.fltDamage = playerScript.fltDamage * fltReduction;
		playerScript.fltRadius = playerScript.fltRadius * fltReduction;
		playerScript.objEnemy = null;
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.CompareTag ("KnightSword")) {
			KnightSword ksTemp = other.GetComponent <KnightSword>();
			CursePlayer (ksTemp.playerScript);
		}
	}
	
}
