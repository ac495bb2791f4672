/*
 * Opens url on any click on this control. The first click ever, tracked by
 * PlayerData.blnCreditsReviewed, also recalculates currency and plays the coin sound.
 */
using UnityEngine;

public class CreditsEvents : MonoBehaviour 
{
	public string url;
	PlayerData pd;
	AudioMaster am;

	void Start () 
	{
		pd = GameObject.Find("PlayerDataManager").GetComponent<PlayerData>();
		am = GameObject.Find("AudioManager").GetComponent<AudioMaster>();
	}

	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		if(!pd.blnCreditsReviewed)
		{
			pd.blnCreditsReviewed = true;
			pd.RecalcCurrency();
			am.PlayCoins();
		}
		Application.OpenURL(url);
	}
}
