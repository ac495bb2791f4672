using UnityEngine;

/// <summary>
/// The gem menu: a gem is put on the path at the marker, or given to the wizard in playerScript.
/// </summary>
public class Diamonds2PanelEvents : MonoBehaviour {
	public enum eventType {
		PathEvent,
		PlayerEvent
	}
	public eventType GemEvent;
	public dfLabel lblBlue, lblGreen, lblRed;
	public dfButton btnBlue, btnGreen, btnRed;
	public Player playerScript;
	public GameObject objBlueGem, objGreenGem, objRedGem;
	private Stats stats;
	private dfRadialMenu _radialMenu;

	void Start () {
		stats = gameObject.transform.root.FindChild ("Stats").GetComponent<Stats>();
		_radialMenu = GetComponent<dfRadialMenu>();
	}

	private void OnClick (dfControl control, dfMouseEventArgs mouseEvent) {
		if (mouseEvent.Source == btnBlue && stats.intBlueDiamonds > 0) {
			stats.intBlueDiamonds --;
			UseGem (objBlueGem, ref stats.intBlueGemsUsed);
		} else if (mouseEvent.Source == btnGreen && stats.intGreenDiamonds > 0) {
			stats.intGreenDiamonds --;
			UseGem (objGreenGem, ref stats.intGreenGemsUsed);
		} else if (mouseEvent.Source == btnRed && stats.intRedDiamonds > 0) {
			stats.intRedDiamonds --;
			UseGem (objRedGem, ref stats.intRedGemsUsed);
		}
	}

	/// <summary>
	/// Gems given to a wizard are not counted as used, as the goals say.
	/// </summary>
	void UseGem (GameObject objGem, ref int intGemsUsed) {
		if (GemEvent == eventType.PathEvent) {
			GameObject objPlaced = Instantiate (objGem, stats.objPlayerMarker.transform.position, Quaternion.identity) as GameObject;
			objPlaced.name = objGem.name;
			intGemsUsed ++;
		} else {
			playerScript.GetComponent<WizardSpells>().intSum ++;
		}
		stats.am.PlayUseGem ();
		stats.UpdateStats ();
		_radialMenu.Close ();
		stats.Losemarker ();
	}
}
