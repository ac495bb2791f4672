/*
 * Shows the rate button on every sixth scene load until the player has rated, keeping a load
 * counter and a rated flag in PlayerPrefs.
 */
using UnityEngine;

public class RateMe : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        if (PlayerPrefs.GetInt("BeenRated") != 0)
            return;

        // The counter runs from 0 to 5; at 5 the button is shown and the counter resets, so it
        // appears again six loads later.
        if (PlayerPrefs.GetInt("LoadedRateMe") > 4)
        {
            GetComponent<dfButton>().IsVisible = true;
            PlayerPrefs.SetInt("LoadedRateMe", 0);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt("LoadedRateMe", (PlayerPrefs.GetInt("LoadedRateMe") + 1));
            PlayerPrefs.Save();
        }
    }


    public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        Application.OpenURL("market://details?id=com.IxvoNia.WizardsAlley");

        PlayerPrefs.SetInt("BeenRated", 1);
        PlayerPrefs.Save();

        GetComponent<dfButton>().IsVisible = false;


    }
}
