/*
 * Periodically heals nearby enemies. Enabling the object starts HealEnemy, which waits
 * fltTimeToWait seconds and then calls GetAndHealEnemies before restarting itself. Each pass finds
 * colliders inside a sphere on the enemy layers and adds fltHealAmount to every other enemy that
 * is still alive. It also spawns a pooled heal effect on that enemy and keeps its health bar in
 * step. The Enemy component cached in Start provides the audio manager that plays the heal sound.
 */
using UnityEngine;
using System.Collections;


public class Demon : MonoBehaviour {
	public LayerMask lmEnemy;
	Enemy EnemyScript;

	public float fltRadius = 5;
	public float fltTimeToWait = 2f;
	public GameObject objHealEffect;
	public float fltHealAmount = .25f;

	// Use this for initialization
	void Start () {
		// This mask is assigned at Start, so it replaces any value set in the inspector.
		lmEnemy = LayerMask.GetMask( "Enemy", "DruidShadow", "DragonShadow", "KnightShadow");
		EnemyScript = GetComponent<Enemy>();
	}
	void OnEnable()
	{
		StartCoroutine("HealEnemy");
	}
	void GetAndHealEnemies()
	{
		Collider[] hitColliders = Physics.OverlapSphere(this.transform.position, fltRadius, lmEnemy.value);
		for (int x = 0;x <= hitColliders.GetUpperBound(0);x++)
		{
			// Colliders under this object's own root are skipped, so the demon never heals itself.
			if (hitColliders[x].transform.root.GetInstanceID() != transform.root.GetInstanceID())
			{
				Enemy eTemp = hitColliders[x].GetComponent<Enemy>();
				if (eTemp.fltHealth > 0)
				{
					eTemp.fltHealth += fltHealAmount;
					GameObject healEffect = GetNextObject(objHealEffect);
					healEffect.transform.position = eTemp.transform.position;
					// When health passes the bar's maximum, the maximum is raised to match; e.g.
					// health 10 with max 10 plus 0.25 gives max 10.25 and value 10.25.
					if (eTemp.fltHealth > eTemp.pb.MaxValue)
					{
						eTemp.pb.MaxValue = eTemp.fltHealth;
					}
					eTemp.pb.Value = eTemp.fltHealth;
				}
			}
		}
		
		// The sound plays whenever any collider was found, even if every one was skipped as itself
		// or dead.
		if (hitColliders.Length > 0)
		{
			EnemyScript.stats.am.PlayDemonEffect();
		}
	}
	IEnumerator HealEnemy()
	{
		yield return new WaitForSeconds(fltTimeToWait);
		GetAndHealEnemies();
		// Restarting by name makes an endless loop with one pass every fltTimeToWait seconds.
		StartCoroutine("HealEnemy");
	}
	public GameObject GetNextObject(GameObject objObject)
	{
		objObject = CFX_SpawnSystem.GetNextActiveObject(objObject, true);
		return objObject;
	}
}
