/*
 * Moves the gate down and up between fixed heights, pausing fltWait seconds at each end, and
 * freezes or releases enemies near its cast point. Nothing in Update runs until Begin, started
 * from OnEnable, sets blnReady after fltInitialDelay. While the gate is above -0.15 it stops
 * enemies within 0.25 of the cast point; lower down, it gives back the stored speed to stopped
 * enemies within 0.7.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RisingGate : MonoBehaviour
{

    public Collider[] hitColliders;
    public LayerMask lmEnemy;

    bool blnDescending;
    public bool blnStop;

    float fltRadius;
    public float fltDescSpeed;
    public float fltWait;
    public GameObject objCastPoint;

    public float fltInitialDelay;
    public bool blnReady;

    // Use this for initialization
    void Start()
    {
        objCastPoint = gameObject.transform.Find("CastPoint").gameObject;
        blnDescending = true;


    }


    void OnEnable()
    {
        StartCoroutine(Begin());
    }
    // Update is called once per frame
    void Update()
    {
        if (blnReady == false)
            return;

        float y = transform.position.y;

        if (y > -.15f)
        {
            blnStop = true;
            fltRadius = .25f;
        }
        else
        {
            blnStop = false;
            fltRadius = .7f;
        }

        hitColliders = Physics.OverlapSphere(objCastPoint.transform.position, fltRadius, lmEnemy.value);
        Enemy e;
        foreach (Collider gp in hitColliders)
        {
            e = gp.gameObject.GetComponent<Enemy>();
            // Only enemies whose speed is exactly zero get fltSpeed back, so an enemy moving at
            // any other speed keeps it.
            if (blnStop == true)
                e.aiPath.speed = 0.0f;
            else
                if (e.aiPath.speed == 0.0f)
                    e.aiPath.speed = e.fltSpeed;
        }


        if (blnDescending == true)
        {

            // The gate descends until it is below -0.48 and then waits fltWait before switching to
            // rising; the upper end is 0.5.
            if (y > -.48f)
                transform.Translate(transform.up * -1f * Time.deltaTime * fltDescSpeed);
            else
                if (y < -.48f)
                StartCoroutine(RiseAndFall(false));
        }
        else
        {
            if (y < .5f)
                transform.Translate(transform.up * 1f * Time.deltaTime * fltDescSpeed);
            else
                if (y >= .5f)
                StartCoroutine(RiseAndFall(true));
        }
    }

    IEnumerator RiseAndFall(bool blnChoice)
    {
        yield return new WaitForSeconds(fltWait);
        blnDescending = blnChoice;

    }

    IEnumerator Begin()
    {
        yield return new WaitForSeconds(fltInitialDelay);
        blnReady = true;
    }

}
