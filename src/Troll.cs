/*
 * Heals the Enemy over time: on enable it records the Enemy's health at frame end, then every
 * fltWaitTimeForRegen seconds while alive adds fltRegenAmount, capped at that value, and updates
 * the bar.
 */
using UnityEngine;
using System.Collections;

public class Troll : MonoBehaviour 
{
	private Enemy enemyScript;							// store the enemy script for quicker calls
	public float fltWaitTimeForRegen;
	public float fltRegenAmount;
	public float fltStartingHealth;
	#region all the functions that start the troll from script
	void Awake()
	{
		//Get the variables filled automatically
		enemyScript = GetComponent<Enemy>();
		enemyScript.blnGetFocus = true;
	}
	
	void OnEnable()
	{
		StartCoroutine(SetStartingHealth());
		StartCoroutine(Regen());
	}

	IEnumerator SetStartingHealth()
	{
		yield return new WaitForEndOfFrame();
		fltStartingHealth = enemyScript.fltHealth;
	}

	IEnumerator Regen()
	{
		yield return new WaitForSeconds(fltWaitTimeForRegen);
		if(!enemyScript.blnDead)
		{
			// Each tick starts the next; once blnDead is set the chain stops.
			StartCoroutine(Regen());
			if(enemyScript.fltHealth < fltStartingHealth)
			{
				// E.g. health 95, regen 10, start 100 gives 100.
				enemyScript.fltHealth = Mathf.Min(enemyScript.fltHealth + fltRegenAmount, fltStartingHealth);
				if(enemyScript.fltHealth > enemyScript.pb.MaxValue)
				{
					enemyScript.pb.MaxValue = enemyScript.fltHealth;
				}
				enemyScript.pb.Value = enemyScript.fltHealth;
			}
		}
	}
	
	#endregion
}
