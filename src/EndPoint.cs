/*
 * Handles enemies reaching the goal trigger. A micro ghoul costs all remaining hearts, and any
 * other enemy costs one; the lost count rises by the same amount and the enemy is deactivated. For
 * example, with 5 hearts a micro ghoul adds 5 to intLost and leaves 0 hearts.
 */
using UnityEngine;
using System;

public class EndPoint : MonoBehaviour {

	public Stats stats;

	void Start()
	{
		 stats = GameObject.Find("Stats").GetComponent<Stats>();
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Enemy"))
		{
			
			if (other.name.Contains("micro_ghoul"))//Death if micro ghoul
			{
				stats.intLost += stats.intHearts;
				stats.intHearts = 0;
				stats.UpdateStats();
				
			}
			else
			{
				stats.intHearts -= 1;
				stats.intLost += 1;
				stats.UpdateStats();
				
			}
			other.gameObject.SetActive(false);
		}
	}
}
