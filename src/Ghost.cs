/*
 * Switches a ghost enemy between visible and invisible every fltTimeToWait seconds while its
 * health is above zero, turning its mesh, its capsule hitbox and Enemy.blnInvisible together and
 * placing a pooled effect at each switch; Update stops the cycle and makes it visible once health
 * reaches zero.
 */
using UnityEngine;
using System.Collections;

public class Ghost : MonoBehaviour {
	
	public Enemy enemyScript;
	public CapsuleCollider colGhost;
	public SkinnedMeshRenderer meshGhost;
	public float fltTimeToWait;
	public GameObject objEffect;
	
	void Awake () {
		enemyScript = GetComponent <Enemy>();
		meshGhost = transform.Find ("hubert").GetComponent<SkinnedMeshRenderer>();
	}
	
	void OnEnable () {
		StartCoroutine (GetCapsule());
		StartCoroutine ("BecomeInvisible");
	}
	
	/// <summary>
	/// The collider is added in Enemy.Start, so waiting to end of frame lets the first enable find
	/// it.
	/// </summary>
	IEnumerator GetCapsule () {
		yield return new WaitForEndOfFrame();
		if (colGhost == null) {		//optimization reasons
			colGhost = GetComponent <CapsuleCollider>();
		}	
	}
	
	void Update () {
		if ( enemyScript.fltHealth <= 0) {
			StopAllCoroutines ();
			colGhost.enabled = true;
			meshGhost.enabled = true;
			enemyScript.blnInvisible = false;
		} 
	}
	
	IEnumerator BecomeInvisible () {
		yield return new WaitForSeconds (fltTimeToWait);
		// Each fade back to invisible resets the path speed to the base speed.
		enemyScript.aiPath.speed = enemyScript.fltSpeed;
		enemyScript.stats.am.PlayGhostEffect();
		GetNextObject (objEffect);
		colGhost.enabled = false;
		meshGhost.enabled = false;
		enemyScript.blnInvisible = true;
		if (enemyScript.fltHealth > 0) {
			StartCoroutine ("BecomeVisible");
		}
	}
	
	IEnumerator BecomeVisible () {
		yield return new WaitForSeconds (fltTimeToWait);
		enemyScript.stats.am.PlayGhostEffect2();
		GetNextObject (objEffect);
		colGhost.enabled = true;
		meshGhost.enabled = true;
		enemyScript.blnInvisible = false;
		if (enemyScript.fltHealth > 0) {
			StartCoroutine ("BecomeInvisible");
		}
	}
	
	
	
	public GameObject GetNextObject (GameObject objObject) {
		objObject = CFX_SpawnSystem.GetNextActiveObject(objObject, true);
		// The effect is placed at the ghost's x and z at a fixed height of 0.7.
		objObject.transform.position = new Vector3 (transform.position.x, 0.7f, transform.position.z);
		return objObject;
	}
}
