using UnityEngine;

public class ShowOnChecked : MonoBehaviour {

    public GameObject objShowMe;


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Mirrors the checkbox onto objShowMe: checked activates it, unchecked deactivates it.
    /// </summary>
    public void OnCheckChanged(dfControl control, bool blnValue)
    {
        if (blnValue == true)
            objShowMe.SetActive(true);
        else if (blnValue == false)
            objShowMe.SetActive(false);
    }
}
