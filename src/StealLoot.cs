/*
 * While the enemy is alive, every fltTimeToSteal seconds it takes a random number of coins from
 * Stats and adds them to its LootSpawn extra coins, with one particle per coin. OnEnable sets the
 * loot coin count back to the value read in Awake, so each enable starts from that value.
 */
using UnityEngine;
using System.Collections;

public class StealLoot : MonoBehaviour {

    public GameObject objStealLoot;
    public float fltTimeToSteal;
    public int intMaxCoins;
    Enemy enemyScript;
    public LootSpawn ls;
    public Stats stats;

    private int intStartCoins;

    void Awake()
    {
        enemyScript = GetComponent<Enemy>();
        stats = GameObject.Find("Stats").GetComponent<Stats>();
        ls = gameObject.GetComponent<LootSpawn>();
        intStartCoins = ls.intCoins;
    }

    void OnEnable()
    {
        ls.intCoins = intStartCoins;
        StartCoroutine("StealLootLoop");
    }
        
    IEnumerator StealLootLoop()
    {
        yield return new WaitForSeconds(fltTimeToSteal);
        if (enemyScript.fltHealth > 0)
        {
            StealIt();
            StartCoroutine("StealLootLoop");
        }
    }


    void StealIt()
    {
        // Integer Random.Range excludes its upper bound, so the draw is 1 to intMaxCoins-1, capped
        // by the player's coins; when the player has no coins, nothing is taken.
        int intTemp = Random.Range(1,intMaxCoins);
        intTemp = Mathf.Min(intTemp, stats.intCoins);
        if (intTemp < 1)
            return;
        ls.intAdditionalCoins += intTemp;
        stats.intCoins -= intTemp;
        enemyScript.stats.am.PlayBlackBatEffect();

        objStealLoot.GetComponent<ParticleSystem>().maxParticles = intTemp;
        objStealLoot.GetComponent<ParticleSystem>().Emit(intTemp);
        objStealLoot.SetActive(true);


        stats.UpdateStats();


    }
}
