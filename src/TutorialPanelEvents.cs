/*
 * Looks up the tutorial label, the next and back buttons, and a sprite by object name on Start,
 * then hides the sprite. A click rewrites the event's Source to the next button, so any later code
 * reading Source sees the next button instead of the control that was clicked.
 */
using UnityEngine;


public class TutorialPanelEvents : MonoBehaviour {
	public dfLabel lblTutorial;
	public dfButton btnNextTut;
	public dfButton btnBackTut;
	public dfSprite sprLearnAbout;
	// Use this for initialization
	void Start () {
		lblTutorial = GameObject.Find("TutorialScript").GetComponent<dfLabel>();
		btnNextTut = GameObject.Find("NextTut").GetComponent<dfButton>();
		btnBackTut = GameObject.Find("BackTut").GetComponent<dfButton>();
		sprLearnAbout = GameObject.Find("LearnAbout").GetComponent<dfSprite>();
		sprLearnAbout.IsVisible = false;
	}
	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		mouseEvent.Source = btnNextTut;
	}
}
