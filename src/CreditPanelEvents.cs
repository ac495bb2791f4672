/*
 * Home button of the credits panel: plays the menu sound, shows panelMain and hides this panel.
 */
using UnityEngine;

public class CreditPanelEvents : MonoBehaviour 
{
	public dfButton btnHome;
	public dfPanel panelMain;
	dfPanel container;
	AudioMaster am;

	void Start () 
	{
		container = GetComponent<dfPanel>();
		am = GameObject.Find("AudioManager").GetComponent<AudioMaster>();
	}

	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		if(mouseEvent.Source == btnHome)
		{
			am.PlayMenuNewSound();
			panelMain.IsVisible = true;
			container.IsVisible = false;
		}
	}
}
