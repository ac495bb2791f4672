/*
 * Sends a click to one tutorial action chosen by inspector flags, checked in order: show the
 * tutorial panel, mark a tower sold, mark a tower upgraded, or begin the game. Only the first flag
 * that is true acts.
 */
using UnityEngine;
using System.Collections;


public class TutorialPlayBeginEvents : MonoBehaviour  {
	public dfPanel tutpanel;
	public bool blnShowTutorial = false;
	public bool blnTowerSold = false;
	public bool blnTowerUpgraded = false;
	public bool blnBeginGame = false;
	public TutorialProgress tut;
	public dfLabel[] labelToDisable;

	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		if (blnShowTutorial)
		{
			StartCoroutine(ShowPanel());
		}
		else if (blnTowerSold)
		{
			tut.blnTowerSold = true;
		}
		else if (blnTowerUpgraded)
		{
			tut.blnTowerUpgraded = true;
		}
		else if (blnBeginGame)
		{
			tut.BeginGame();
		}
	}
	IEnumerator ShowPanel()
	{
		// The panel appears at the end of the frame in which the click is handled, and each label
		// in labelToDisable is then hidden.
		yield return new WaitForEndOfFrame();
		tutpanel.IsVisible = true;
		foreach (dfLabel lbl in labelToDisable)
		{
			lbl.IsVisible = false;
		}
	}
}
