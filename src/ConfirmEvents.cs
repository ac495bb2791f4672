/*
 * Yes/No panel for selling the tower in playerScript, which other code sets before showing the
 * panel. Yes drops the player from PlayerList, passes the tower to Stats.SellTower, refunds 80% of
 * its total value rounded down and then closes; No only closes.
 */
using UnityEngine;

public class ConfirmEvents : MonoBehaviour 
{
	dfButton btnYes, btnNo;
	public dfPanel pnlConfirm;
	public Player playerScript;
	PlayerList pl;
	Stats stats;


	void Start () 
	{
		pnlConfirm = GetComponent<dfPanel>();

		btnYes = pnlConfirm.Find("Yes") as dfButton;
		btnNo = pnlConfirm.Find("No") as dfButton;
		stats = GameObject.Find("Stats").GetComponent<Stats>();
		pl = GameObject.Find("PlayerList").GetComponent<PlayerList>();
	}

	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		if(mouseEvent.Source == btnYes)
		{
			pl.RemovePlayer(playerScript.GetInstanceID());

			stats.SellTower(playerScript.gameObject);
			// For a total value of 33: 33 * 0.8 = 26.4, which floors to 26 coins.
			stats.intCoins += Mathf.FloorToInt(playerScript.intTotalValue * .8f);
			stats.UpdateStats();

			CloseCE();
		}
		else if(mouseEvent.Source == btnNo)
		{
			CloseCE();
		}
	}

	public void CloseCE ()
	{
		pnlConfirm.IsVisible = false;
		playerScript = null;
		stats.blnSelling = false;
	}
}
