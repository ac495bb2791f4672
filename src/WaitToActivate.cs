/*
 * Activates each configured object after its own delay; all timers start together in Start, so
 * each delay counts from Start and not from the previous activation.
 */
using UnityEngine;
using System.Collections;

public class WaitToActivate : MonoBehaviour {

    [System.Serializable]
    public class ObjToActivateArray
    {
        public GameObject objToActivate;
        public float fltWaitToActivate;
    }


    public ObjToActivateArray[] obj;
	// Use this for initialization
	void Start () {

        foreach (ObjToActivateArray o in obj)
        {
            StartCoroutine(ActivateObject(o.objToActivate, o.fltWaitToActivate));
        }

        
	}

    IEnumerator ActivateObject(GameObject objThing, float fltTime)
    {
        yield return new WaitForSeconds(fltTime);
        objThing.SetActive(true);


    }
	

}
