/*
 * OnClick picks the tower type and prefab from the clicked button, and PlaceTower buys that tower.
 * It checks the coins and, for a wizard, the wizards allowed, then spends the cost. It puts the
 * prefab at the centre of tile stats.ti and records it in the tile system, PlayerList and the
 * Stats counts. ManageMenu keeps calling Stats.HandleTowers while blnMenuOn is set; placing a
 * tower clears that flag and closes the menu and the marker.
 */
using UnityEngine;
using System.Collections;
using Rotorz.Tile;

/// <summary>
/// The build menu: a click on a tower button places that tower on the marked tile.
/// </summary>
public class PlaceTowerRadialMenu : MonoBehaviour {
	public TileSystem tileSystem;
	public bool blnMenuOn;
	public dfControl btnKnight, btnDruid, btnDragon, btnWizard;
	public GameObject objKnight, objDruid, objDragon, objWizard;
	public int intKnightCost = 50;
	public int intDruidCost = 60;
	public int intDragonCost = 80;
	public int intWizardCost = 100;
	private Stats stats;
	private PlayerList pl;
	private dfRadialMenu _radialMenu;

	void Start () {
		stats = gameObject.transform.root.FindChild ("Stats").GetComponent<Stats>();
		pl = GameObject.Find ("PlayerList").GetComponent<PlayerList>();
		_radialMenu = GetComponent<dfRadialMenu>();
	}

	/// <summary>
	/// Any type not listed, Wizard included, gets intWizardCost.
	/// </summary>
	public int CostOfAction (Player.PlayerType pt) {
		switch (pt) {
		case Player.PlayerType.Knight:
			return intKnightCost;
		case Player.PlayerType.Druid:
			return intDruidCost;
		case Player.PlayerType.Dragon:
			return intDragonCost;
		}
		return intWizardCost;
	}

	/// <summary>
	/// Refreshes the buttons every 0.15 seconds while the menu is on, as coins come and go.
	/// </summary>
	public void ManageMenu () {
		// Stopping first means a second ManageMenu call while the menu is open does not leave two
		// loops running.
		StopCoroutine ("CorrectMenu");
		StartCoroutine ("CorrectMenu");
	}

	IEnumerator CorrectMenu () {
		yield return new WaitForSeconds (.15f);
		// Each turn starts a fresh coroutine instead of looping, so the chain ends one step after
		// blnMenuOn goes false.
		if (blnMenuOn) {
			stats.HandleTowers ();
			StartCoroutine ("CorrectMenu");
		}
	}

	private void OnClick (dfControl control, dfMouseEventArgs mouseEvent) {
		if (mouseEvent.Source == btnKnight) {
			PlaceTower (Player.PlayerType.Knight, objKnight);
		} else if (mouseEvent.Source == btnDruid) {
			PlaceTower (Player.PlayerType.Druid, objDruid);
		} else if (mouseEvent.Source == btnDragon) {
			PlaceTower (Player.PlayerType.Dragon, objDragon);
		} else if (mouseEvent.Source == btnWizard) {
			PlaceTower (Player.PlayerType.Wizard, objWizard);
		}
	}

	void PlaceTower (Player.PlayerType pt, GameObject objPrefab) {
		int intCost = CostOfAction (pt);
		// With intCoins at 55, a druid costing 60 is refused and the click does nothing. A wizard
		// also needs intWizardsAllowed to be at least 1.
		if (stats.intCoins < intCost || (pt == Player.PlayerType.Wizard && stats.intWizardsAllowed < 1)) {
			return;
		}
		stats.intCoins -= intCost;
		GameObject objTower = Instantiate (objPrefab, tileSystem.WorldPositionFromTileIndex (stats.ti, true), Quaternion.identity) as GameObject;
		objTower.name = objPrefab.name;
		Player playerScript = objTower.GetComponent<Player>();
		// intTotalValue starts at the price paid.
		playerScript.intTotalValue = intCost;
		tileSystem.SetTile (stats.ti, objTower);
		pl.AddPlayer (playerScript);
		switch (pt) {
		case Player.PlayerType.Knight:
			stats.intKnightCount ++;
			break;
		case Player.PlayerType.Druid:
			stats.intDruidCount ++;
			break;
		case Player.PlayerType.Dragon:
			stats.intDragonCount ++;
			break;
		case Player.PlayerType.Wizard:
			stats.intWizardCount ++;
			stats.intWizardsAllowed --;
			break;
		}
		stats.am.PlayPlaceTower ();
		blnMenuOn = false;
		_radialMenu.Close ();
		stats.ToggleRadius (false);
		stats.UpdateStats ();
		stats.Losemarker ();
	}
}
