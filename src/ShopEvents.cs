using UnityEngine;

public class ShopEvents : MonoBehaviour {

	/// <summary>
	/// One more share reward in the player's currency.
	/// </summary>
	public void AddShareMoney () {
		PlayerData pd = GameObject.Find ("PlayerDataManager").GetComponent<PlayerData>();
		pd.intShares ++;
		pd.RecalcCurrency ();
	}
}
