/*
 * Makes a squid's path speed pulse and drops pooled ink. ChangeSpeed reruns after at least 0.01
 * seconds; SpeedOscillation lowers aiPath.speed by 0.025 per step until it is below fltMinSpeed,
 * then raises it by 0.25 per step until it is above Enemy.fltSpeed.
 */
using UnityEngine;
using System.Collections;

public class SquidInk : MonoBehaviour {
	public GameObject objInk;
	public Enemy enemyScript;
	public GameObject objReleasePoint;
	public float fltMinSpeed;
	private bool blnSlowDown;
	
	void Start () {
		enemyScript = GetComponent <Enemy>();
	}
	
	void OnEnable () {
		StartCoroutine ("ChangeSpeed");
		blnSlowDown = true;
	}
	
	IEnumerator ChangeSpeed () {
		yield return new WaitForSeconds (0.01f);
		SpeedOscillation ();
		StartCoroutine ("ChangeSpeed");
	}
	
	void SpeedOscillation () {
		if (blnSlowDown) {
			enemyScript.aiPath.speed -= 0.025f;
		} else {
			enemyScript.aiPath.speed += 0.25f;
		}
		
		if (enemyScript.fltSpeed < enemyScript.aiPath.speed ) {
			blnSlowDown = true;
		} else if (fltMinSpeed > enemyScript.aiPath.speed) {
			blnSlowDown = false;
		}
	}
	
	/// <summary>
	/// If the pool yields nothing, preloads one more ink object and asks again, repeating until one
	/// is returned, then places it at objReleasePoint.
	/// </summary>
	void ReleaseInk () {
		GameObject objTemp = CFX_SpawnSystem.GetNextActiveObject(objInk, true); 
		do {
			if (objTemp == null) {
				CFX_SpawnSystem.PreloadObject (objInk, 1);
				objTemp = CFX_SpawnSystem.GetNextActiveObject(objInk, true);
			}
		} while (objTemp == null);
		enemyScript.stats.am.PlaySquidEffect ();
		objTemp.transform.position = objReleasePoint.transform.position;
	}
}
