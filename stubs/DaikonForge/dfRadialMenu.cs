// Small working replacement for Daikon Forge's radial menu: Open() shows its control and the menu
// counts as open once its opening has run (the next frame); Close() hides it at once.
using UnityEngine;

public class dfRadialMenu : MonoBehaviour
{
	[SerializeField] bool blnOpen;
	bool blnOpening;

	public bool IsOpen { get { return blnOpen; } }

	public void Open()
	{
		if (blnOpen || blnOpening) return;
		blnOpening = true;
		GetComponent<dfControl>().IsVisible = true;
	}

	public void Close()
	{
		blnOpening = false;
		blnOpen = false;
		GetComponent<dfControl>().IsVisible = false;
	}

	void Update()
	{
		if (!blnOpening) return;
		blnOpening = false;
		blnOpen = true;
	}
}
