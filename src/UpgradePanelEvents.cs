/*
 * Runs a tower's radial menu for playerScript. Level Up charges coins by tower type and level,
 * then raises radius, attack level and damage and records the upgrade. Sell places the
 * confirmation panel at the mouse, and Diamonds fills and opens the gem menu. Every click that is
 * not rejected ends by refreshing stats, hiding the radius, clearing playerScript and closing the
 * menu. ManageMenu calls stats.HandleUpgrades every 0.15 seconds while a tower is selected. Start
 * cuts prices by 10% for each tower type flagged in PlayerData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UpgradePanelEvents : MonoBehaviour {

	public enum ActionType
	{
		LevelUp
	}

	/// <summary>
	/// Holds the level 2 and level 3 prices for one tower type, editable in the inspector because
	/// the class is serializable.
	/// </summary>
	[System.Serializable]
	public class CostArray
	{
		public int intCostLvl2;
		public int intCostLvl3;
	}
	public CostArray MarketKnight;
	public CostArray MarketDruid;
	public CostArray MarketDragon;
	public CostArray MarketWizard;

	dfPanel _panel;
	public dfButton btnLevelUp;// Damage, Attack Speed, Bullet/Area Speed, and Radius
	public dfButton btnSell;
	public dfButton btnDiamonds;
	public dfButton btnQuit;
	public dfRadialMenu _DiamondMenu;
	public Diamonds2PanelEvents dp2Events;

	public Player playerScript;
	public dfRadialMenu _radialMenu;
	public Stats stats;

	public dfLabel lblCost, lblSell;
	public dfPanel _panelConfirm;
	public ConfirmEvents ce;

	public void Start()
	{
		_panel = GetComponent<dfPanel>();
		// The discount is applied to the inspector prices before anything else reads them.
		ImplementUpgrades();
		_radialMenu = _panel.GetComponent<dfRadialMenu>();
		dp2Events = _DiamondMenu.GetComponent<Diamonds2PanelEvents>();
		stats = gameObject.transform.root.FindChild("Stats").GetComponent<Stats>();
		lblCost = _panel.Find("lblCost") as dfLabel;
		lblSell = _panel.Find("lblSell") as dfLabel;
		ce = _panelConfirm.GetComponent<ConfirmEvents>();
	}
	public void ManageMenu()
	{
		StartCoroutine("CorrectMenu");
	}
	IEnumerator CorrectMenu()
	{
		yield return new WaitForSeconds(.15f);
		if (playerScript != null)
		{
			stats.HandleUpgrades();
			// The loop stops at the first check after playerScript becomes null, such as after a
			// click closes the menu.
			StartCoroutine("CorrectMenu");
		}
	}
	void ImplementUpgrades()
	{
	
		PlayerData pd = GameObject.Find("PlayerDataManager").GetComponent<PlayerData>();
		if (pd.blnDragonUpgrades)
		{
			// Prices are rounded to whole coins; e.g. 150 becomes 135.
			MarketDragon.intCostLvl2 = Mathf.RoundToInt(MarketDragon.intCostLvl2 * .9f);
			MarketDragon.intCostLvl3 = Mathf.RoundToInt(MarketDragon.intCostLvl3 * .9f);

		}
		if (pd.blnDruidUpgrades)
		{
			MarketDruid.intCostLvl2 = Mathf.RoundToInt(MarketDruid.intCostLvl2 * .9f);
			MarketDruid.intCostLvl3 = Mathf.RoundToInt(MarketDruid.intCostLvl3 * .9f);

		}
		if (pd.blnKnightUpgrades)
		{
			MarketKnight.intCostLvl2 = Mathf.RoundToInt(MarketKnight.intCostLvl2 * .9f);
			MarketKnight.intCostLvl3 = Mathf.RoundToInt(MarketKnight.intCostLvl3 * .9f);

		}
		if (pd.blnWizardUpgrades)
		{
			MarketWizard.intCostLvl2 = Mathf.RoundToInt(MarketWizard.intCostLvl2 * .9f);
			MarketWizard.intCostLvl3 = Mathf.RoundToInt(MarketWizard.intCostLvl3 * .9f);

		}
	}
	private void OnClick(dfControl control, dfMouseEventArgs mouseEvent) {

		if (mouseEvent.Source == btnLevelUp) {
			// intLevelUpPoints counts the upgrades left, and 3 minus it gives the step. With 2
			// points the step is 1 and the level 2 price applies; with 1 point the step is 2 and
			// the level 3 price applies.
			if (playerScript.intLevelUpPoints <= 0)
			{
				return;
			}
			int intCost = CostOfAction((3 - playerScript.intLevelUpPoints), ActionType.LevelUp);
			// Too few coins returns before the closing steps, so the menu stays open and
			// playerScript is kept.
			if (stats.intCoins < intCost)
			{
				return;
			}
			else
			{
				stats.intCoins -= intCost;
			}
			playerScript.intTotalValue += intCost;
			// These run before the point is spent, so UpgradeDamageOnClick sees the same step that
			// CostOfAction priced.
			UpgradeRadiusOnClick();
			UpgradeSpeedOnClick();
			UpgradeDamageOnClick();
			playerScript.UpdateStats();
			playerScript.intLevelUpPoints -= 1;
			RecognizeAction();
			stats.am.PlayUpgradeTower();

		} 
		else if (mouseEvent.Source == btnSell) {
			SellOnClick();

		}
		else if (mouseEvent.Source == btnDiamonds) {
			Diamonds();
		}
		else if (mouseEvent.Source == btnQuit)
		{
		}
		// Every click that gets here, Quit included, closes the menu and clears playerScript.
		stats.UpdateStats();
		playerScript.blnShowRadius = false;
		stats.ToggleRadius(false);
		playerScript = null;
		_radialMenu.Close();
	

	}
	void Diamonds()
	{
		_DiamondMenu.transform.position = this.transform.position;
		dp2Events.GemEvent = Diamonds2PanelEvents.eventType.PlayerEvent;
		dp2Events.lblBlue.Text = stats.intBlueDiamonds.ToString();
		// Each gem button is enabled only when the player holds at least one gem of that colour.
		if (stats.intBlueDiamonds > 0)
		{
			dp2Events.btnBlue.enabled = true;
		}
		else
		{
			dp2Events.btnBlue.enabled = false;
		}
		dp2Events.lblGreen.Text = stats.intGreenDiamonds.ToString();
		if (stats.intGreenDiamonds > 0)
		{
			dp2Events.btnGreen.enabled = true;
		}
		else{
			dp2Events.btnGreen.enabled = false;
		}
		dp2Events.lblRed.Text = stats.intRedDiamonds.ToString();
		if (stats.intRedDiamonds > 0)
		{
			dp2Events.btnRed.enabled = true;
		}
		else{
			dp2Events.btnRed.enabled = false;
		}
		_DiamondMenu.Open();
		// The gem menu receives the tower before OnClick clears playerScript.
		_DiamondMenu.GetComponent<Diamonds2PanelEvents>().playerScript = playerScript;
	}
	void UpgradeDamageOnClick()
	{

		playerScript.blnShowRadius = false;
		// Step 1 switches to fltDamage2 and step 2 to fltDamage3; any other step leaves damage
		// unchanged.
		switch (3 - playerScript.intLevelUpPoints)
		{
		case 1:
			playerScript.fltFullDamage = playerScript.fltDamage2;
			break;

		case 2:
			playerScript.fltFullDamage = playerScript.fltDamage3;
			break;
		case 3:
			break;
		}
	}
	
	void UpgradeRadiusOnClick()
	{
		playerScript.blnShowRadius = false;
		// The radius grows by a fixed fltRadiusIncrease with each upgrade.
		playerScript.fltFullRadius += playerScript.fltRadiusIncrease;
		IncreaseWeaponSize();
	}
	
	void UpgradeSpeedOnClick()
	{
		playerScript.blnShowRadius = false;
		playerScript.intAttackLevel++;
	}
	void SellOnClick()
	{
		Vector2 v2 = _panel.GetManager().ScreenToGui(Input.mousePosition);
		// Subtracting half the panel size centres the confirmation panel on the cursor.
		_panelConfirm.RelativePosition = v2 - (_panelConfirm.Size * .5f);
		_panelConfirm.IsVisible = true;
		stats.blnSelling = true;
		// The confirmation handler receives the tower to sell; nothing is sold here.
		ce.playerScript = playerScript;
	}
	void IncreaseWeaponSize()
	{
		if (playerScript.playerType == Player.PlayerType.Knight)
		{
			// The knight weapon is scaled evenly on all axes to the new size.
			playerScript.fltWeaponSize += playerScript.fltWeaponIncrease;
			playerScript.objWeapon.transform.localScale = new Vector3(playerScript.fltWeaponSize,playerScript.fltWeaponSize,playerScript.fltWeaponSize);
		}

		else if (playerScript.playerType == Player.PlayerType.Dragon)
		{
			playerScript.fltWeaponSize += playerScript.fltWeaponIncrease;
			ParticleSystem pSystem = playerScript.objWeapon.GetComponent<ParticleSystem>();
			// The particle start size comes from fltRadius plus 0.8.
			pSystem.startSize = playerScript.fltRadius + .8f;//Add a constant value for the upgrade
			// The dragon weapon is stretched one unit further on x than on y and z, and each
			// upgrade moves it 0.35 along world z.
			playerScript.objWeapon.transform.localScale = new Vector3(playerScript.fltWeaponSize + 1,playerScript.fltWeaponSize,playerScript.fltWeaponSize);
			playerScript.objWeapon.transform.position = new Vector3(playerScript.objWeapon.transform.position.x,
			                                                        playerScript.objWeapon.transform.position.y,
			          														playerScript.objWeapon.transform.position.z + .35f);
			PlayerSpecialEffect s = playerScript.objWeapon.GetComponent<PlayerSpecialEffect>();
			// Each upgrade lowers the cold multiplier by 0.1 and sets the effect radius to half of
			// fltRadius, with its local x and z reset to 0.
			s.fltColdMultiplier -= .1f;
			s.fltRadius = playerScript.fltRadius/2;
			s.gameObject.transform.localPosition = new Vector3(0,s.gameObject.transform.localPosition.y,0);

		}
	}
	void RecognizeAction()
	{
		if (playerScript.playerType == Player.PlayerType.Dragon)
		{
			stats.intDragonUpgraded++;
		}
		if (playerScript.playerType == Player.PlayerType.Druid)
		{
			stats.intDruidUpgraded++;
		}
		if (playerScript.playerType == Player.PlayerType.Knight)
		{
			stats.intKnightUpgraded++;
		}
		if (playerScript.playerType == Player.PlayerType.Wizard)
		{
			stats.intWizardUpgraded++;
		}

	}
	public int CostOfAction(int intPoints,ActionType actionType)
	{
		// Price tables exist only for Druid, Knight, Dragon and Wizard towers.
		CostArray MarketData = null;
		int intReturnCost = 0;
		if (playerScript.playerType == Player.PlayerType.Druid){
			MarketData = MarketDruid;
		} else if (playerScript.playerType == Player.PlayerType.Knight){
			MarketData = MarketKnight;
		} else if (playerScript.playerType == Player.PlayerType.Dragon){
			MarketData = MarketDragon;
		} else if (playerScript.playerType == Player.PlayerType.Wizard){
			MarketData = MarketWizard;
		} 
		switch (actionType)
		{
		case ActionType.LevelUp:
			// Only steps 1 and 2 have a price; any other value, such as 0 or 3, returns 0.
			if (intPoints == 1)
			{
				intReturnCost = MarketData.intCostLvl2;
			}
			else if (intPoints==2)
			{
				intReturnCost = MarketData.intCostLvl3;
			}
			break;	
		}
		return intReturnCost;
	}

	

}
