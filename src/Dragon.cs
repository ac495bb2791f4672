/*
 * Makes a dragon enemy fire at towers. Once enabled, FindPlayer waits one second, then repeats
 * every fltTimeToWait seconds while the dragon is alive. Each time it asks the player list for a
 * druid or knight and sets the Attack animator flag when one is returned. BeginAttack spawns a
 * pooled DragonFire at the fire point, aimed at the chosen player, and ResetAttack clears the
 * flag.
 */
using UnityEngine;
using System.Collections;


public class Dragon : MonoBehaviour {
	public Collider[] hitColliders;
	public float fltRadius = 10f;
	public LayerMask lmPlayer;
	public Enemy enemyScript;
	public float fltTimeToWait = 3f;
	public float fltTimeToAttack;
	public GameObject objDragonFire;
	public float fltRotationSpeed;
	public GameObject objDragonFirePoint;
	public Player objPlayer;
	public PlayerList pl;

	// Use this for initialization
	void Awake () {
		enemyScript = transform.root.GetComponent<Enemy>();
		pl = GameObject.Find("PlayerList").GetComponent<PlayerList>();

	}
	void OnEnable()
	{
		// The first search runs after 1 second; later searches use fltTimeToWait.
		StartCoroutine("FindPlayer",1);
	}
	IEnumerator FindPlayer(float fltTiming)
	{
		yield return new WaitForSeconds(fltTiming);
		// Once health is zero or less, no new search is scheduled and the loop ends.
		if (enemyScript.fltHealth > 0)
		{
			objPlayer = null;

			objPlayer = pl.GetPlayer(PlayerList.retrieveType.DruidAndKnight);
			if (objPlayer != null)
			{
				enemyScript.animator.SetBool("Attack", true);
			}
			StartCoroutine("FindPlayer",fltTimeToWait);
		}
	}
	void BeginAttack()
	{
		GameObject objFireballClone = GetNextObject(objDragonFire);
		DragonFire df = objFireballClone.GetComponent<DragonFire>();
		objFireballClone.transform.position = objDragonFirePoint.transform.position;
		objFireballClone.transform.rotation = transform.rotation;
		df.objTarget = objPlayer.gameObject;
		df.fltRotationSpeed = fltRotationSpeed;
		// The aim point is 0.5 units above the player's position.
		df.v3Target = new Vector3(objPlayer.transform.position.x, objPlayer.transform.position.y + .5f, objPlayer.transform.position.z);
	}

	void ResetAttack()
	{
		enemyScript.animator.SetBool("Attack", false);
	}
	public GameObject GetNextObject(GameObject objObject)
	{
		// The attack sound plays every time an object is fetched through this method.
		enemyScript.stats.am.PlayDragonAttack();
		objObject = CFX_SpawnSystem.GetNextActiveObject(objObject, true);
		return objObject;
	}

	
	
}
