/*
 * Pages through tutorial panels. Only panels[intIndex] is shown, and the Next and Previous buttons
 * hide at either end. The ready button swaps the welcome panel for the base panel, and the play
 * button swaps this panel for the achievement panel. Awake forces the stored difficulty to 0 and
 * hides the achievement panel.
 */
using UnityEngine;


public class TutorialEvents : MonoBehaviour {
	public dfPanel[] panels;
	public dfButton btnNext, btnPrevious, btnTutorialReady;
	public int intIndex = 0;
	public dfPanel achievementPanel, basePanel, welcomePanel;
	public dfButton btnPlayLevel;
	public AudioMaster am;


	void Awake()
	{
		am = GameObject.Find("AudioManager").GetComponent<AudioMaster>();
		GameObject.Find("PlayerDataManager").GetComponent<PlayerData>().intDifficulty = 0;
		intIndex = 0;
		achievementPanel.IsVisible = false;
	}
	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		if (mouseEvent.Source == btnNext)
		{
			am.PlayMenuNextSound();
			panels[intIndex].IsVisible = false;
			intIndex++;
			// Next hides on reaching the last index; e.g. with 4 panels it hides at index 3.
			if (intIndex == panels.GetUpperBound(0))
			{
				btnNext.IsVisible =  false;
			}
			btnPrevious.IsVisible = true;
			panels[intIndex].IsVisible = true;
		}
		else if (mouseEvent.Source == btnPrevious)
		{
			am.PlayMenuNextSound();
			panels[intIndex].IsVisible = false;
			intIndex--;
			// Previous hides on returning to index 0, so the index stays inside the array.
			if (intIndex == 0)
			{
				btnPrevious.IsVisible =  false;
			}
			btnNext.IsVisible = true;
			panels[intIndex].IsVisible = true;
		}
		else if (mouseEvent.Source == btnTutorialReady)
		{
			am.PlayMenuNextSound();
			// The current page is shown rather than page 0, so the tutorial resumes where it was
			// left.
			panels[intIndex].IsVisible = true;
			welcomePanel.IsVisible = false;
			basePanel.IsVisible = true;
		}
		else if (mouseEvent.Source == btnPlayLevel)
		{
			am.PlayMenuNextSound();
			achievementPanel.IsVisible = true;
			this.GetComponent<dfPanel>().IsVisible = false;
		}
	}
}
