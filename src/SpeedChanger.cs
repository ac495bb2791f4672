/*
 * Sets an enemy's speed from its health, so that lower health gives higher speed, with fltMinSpeed
 * as the floor, and refreshes it every fltTimeToCheckSpeed seconds.
 */
using UnityEngine;
using System.Collections;

public class SpeedChanger : MonoBehaviour {

    Enemy enemyScript;
    public float fltTimeToCheckSpeed;
    public float fltSpeedPercentage;
    public float fltMaxSpeed = 4.5f;
    public float fltMinSpeed = 1.0f;


    void Awake()
    {
        enemyScript = gameObject.GetComponent<Enemy>();

    }

    void OnEnable()
    {
        StartCoroutine("CorrectSpeed");
    }

   
	
    void IncreaseSpeed()
    {
        // Example: with fltMaxSpeed 4.5 and starting health 10, fltSpeedPercentage is 0.45, so
        // health 10 gives 1.0 (the minimum), health 5 gives 2.25 and health 0 gives 4.5.
        enemyScript.fltSpeed = Mathf.Max(fltMaxSpeed - (fltSpeedPercentage * enemyScript.fltHealth), fltMinSpeed);
        enemyScript.aiPath.speed = enemyScript.fltSpeed;
    }

    IEnumerator SpeedCheck()
    {
        yield return new WaitForSeconds(fltTimeToCheckSpeed);
        IncreaseSpeed();
        StartCoroutine("SpeedCheck");
    }
    IEnumerator CorrectSpeed()
    {
        yield return new WaitForEndOfFrame();
        fltSpeedPercentage = fltMaxSpeed / enemyScript.fltHealth;
        IncreaseSpeed();
        StartCoroutine("SpeedCheck");

    }

}
