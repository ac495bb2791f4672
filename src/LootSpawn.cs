using UnityEngine;

/// <summary>
/// What a monster pays when it dies: its coins and any extra, such as the coins a bat stole.
/// </summary>
public class LootSpawn : MonoBehaviour {
	public int intCoins;
	public int intAdditionalCoins;

	public void SpawnLoot () {
		Stats stats = GameObject.Find ("Stats").GetComponent<Stats>();
		stats.intCoins += intCoins + intAdditionalCoins;
		stats.am.PlayCoins ();
		stats.UpdateStats ();
	}
}
