using UnityEngine;

/// <summary>
/// The gems given to one wizard.
/// </summary>
public class WizardSpells : MonoBehaviour {
	public int intSum;
}
