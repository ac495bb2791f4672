using UnityEngine;

public class TakeAScreenShot : MonoBehaviour {

    public bool blnTakeShot;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (blnTakeShot == true)
        {
            // Saves at twice the screen size. Clearing the flag gives one shot per set.
            Application.CaptureScreenshot("Screenshot.png", 2);
            blnTakeShot = false;
        }
	
	}
}
