/*
 * Sends any enemy entering this trigger back toward its spawner, with the reversal end time set to
 * the current time plus fltTimeReversed.
 */
using UnityEngine;

public class Reverse : MonoBehaviour
{

    public float fltTimeReversed = 5.0f;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Enemy"))
        {
            Enemy e = other.GetComponent<Enemy>();
            e.blnReversed = true;
            e.aiPath.target = e.enemySpawner.transform;
            e.fltStopReverse = Time.time + fltTimeReversed;
        }
    }

}
