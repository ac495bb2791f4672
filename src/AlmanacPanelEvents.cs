/*
 * Drives an almanac panel that pages through objArray with Next and Previous buttons. intIndex
 * selects the entry. OnClick stores the entry currently on show in objCurrent and then moves the
 * index. UpdateFunction hides that object and shows the new entry's model and text, or, when
 * PlayerData reports the entry locked, a shared lock object and placeholder text. objMaster is
 * switched on and off with the panel's visibility.
 */
using UnityEngine;

public class AlmanacPanelEvents : MonoBehaviour 
{
	dfButton btnNext;
	dfButton btnPrevious;
	dfButton btnHome;
	dfPanel _panel;
	dfLabel lblName, lblDescription;
	int intIndex = 0;
	AudioMaster am;
	GameObject objCurrent;

	public GameObject objLocked, objMaster;
	PlayerData pd;

	[System.Serializable]
	public class ObjectArray
	{
		public GameObject objObject;
		public string strName;
		public string strDescription;
		public string strUnlockLevel;
	}

	public ObjectArray[] objArray;

	void OnIsVisibleChanged ( dfControl control, bool value)
	{
		objMaster.SetActive(value);
	}

	// Use this for initialization
	void Start () 
	{
		pd = GameObject.Find("PlayerDataManager").GetComponent<PlayerData>();
		_panel = GetComponent<dfPanel>();
		btnNext = _panel.Find("Next") as dfButton;
		btnPrevious = _panel.Find("Previous") as dfButton;
		btnHome = _panel.Find("Home") as dfButton;
		lblName = _panel.Find("lblName") as dfLabel;
		lblDescription = _panel.Find("lblDescription") as dfLabel;
		objCurrent = objArray[0].objObject;
		lblName.Text = objArray[0].strName;
		lblDescription.Text = objArray[0].strDescription;
		objCurrent.SetActive(true);
		am = GameObject.Find("AudioManager").GetComponent<AudioMaster>();
		// Entry 0 was shown unconditionally above; this call hides it again and re-shows it only
		// if it is unlocked.
		UpdateFunction();
	}

	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		bool blnSound = false;
		if(mouseEvent.Source == btnNext)
		{
			objCurrent = objArray[intIndex].objObject;
			// GetUpperBound(0) is Length - 1, so with 3 entries and intIndex 2, Next returns
			// without moving or playing a sound.
			if(intIndex == objArray.GetUpperBound(0))
				return;
			else
			{
				intIndex += 1;
			}
			blnSound = true;
		}
		else if(mouseEvent.Source == btnPrevious)
		{
			objCurrent = objArray[intIndex].objObject;
			if(intIndex == 0)
				return;
			else
			{
				intIndex -= 1;
			}
			blnSound = true;
		}

		if(blnSound)
		{
			am.PlayMenuNextSound();
			UpdateFunction();
		}
	}

	void UpdateFunction ()
	{
		objLocked.SetActive(false);
		objCurrent.SetActive(false);
		// An empty unlock string counts as unlocked, although PlayerData is still asked first.
		if(pd.EnemyUnlockCheck(objArray[intIndex].strUnlockLevel) || objArray[intIndex].strUnlockLevel == string.Empty)
		{
			lblName.Text = objArray[intIndex].strName;
			lblDescription.Text = objArray[intIndex].strDescription;
			objArray[intIndex].objObject.SetActive(true);

		}
		else
		{
			lblName.Text = "Locked";
			lblDescription.Text = "This creep has not yet been unlocked.";
			objLocked.SetActive(true);
		}
	}
}
