/*
 * Shows one Appodeal ad when the scene starts and, after a seven-second wait, reveals a quit
 * button that loads the level index held in the shared PlayerData. Awake starts that wait and
 * looks up PlayerData, so both are ready before Start shows the ad and before any click arrives.
 */
using UnityEngine;
using System.Collections;

public class Ads : MonoBehaviour 
{
	public PlayerData pd;
	public dfButton btnQuit;
	public bool blnInterstitial;

	void Awake ()
	{
		StartCoroutine(WaitForQuit());
		pd = GameObject.Find("PlayerDataManager").GetComponent<PlayerData>();
	}

	void Start ()
	{
		ShowAds();
	}

	IEnumerator WaitForQuit ()
	{
		yield return new WaitForSeconds(7.0f);
		
		btnQuit.IsVisible = true;
	}

	void OnClick ( dfControl control, dfMouseEventArgs mouseEvent )
	{
		if(mouseEvent.Source == btnQuit)
		{
			Application.LoadLevel(pd.intLevelToLoad);
		}
	}

	void ShowAds()
	{
		int i = Random.Range(0,2);
		switch(i)
		{
		case 0:
			// Prefers ad type 2 and falls back to type 1; if neither has loaded, no ad appears and
			// the scene waits for the quit button.
			if(Appodeal.isLoaded(2))
				Appodeal.show(2);
			else if(Appodeal.isLoaded(1))
				Appodeal.show(1);

			break;
		case 1:
			if(Appodeal.isLoaded(2))
				Appodeal.show(2);
			else if(Appodeal.isLoaded(1))
				Appodeal.show(1);
			break;
		case 2:
			if(Appodeal.isLoaded(1))
				Appodeal.show(1);
			else if(Appodeal.isLoaded(2))
				Appodeal.show(2);
			break;
		}
	}

	IEnumerator TryAdds ()
	{
		yield return new WaitForSeconds(0.1f);

		ShowAds();
	}

	IEnumerator CheckIfOver ()
	{
		yield return new WaitForSeconds(0.1f);
	}
}
