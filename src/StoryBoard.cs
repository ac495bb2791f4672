/*
 * Steps through story pages, each a group of objects plus a caption; only the current page's
 * objects are active and its text is on the label. Next and Previous move the index and Done loads
 * CakeWalk. After each click the buttons are set again, so Next is replaced by Done on the last
 * page and Previous is hidden on the first.
 */
using UnityEngine;

public class StoryBoard : MonoBehaviour {

    [System.Serializable]
    public class StoryArray
    {
        public GameObject[] objStory;
        public string strStory;

    }
    public StoryArray[] sa;
    public dfLabel lblStoryBoard;
    public dfButton btnNext;
    public dfButton btnPrevious;
    public dfButton btnDone;

    int intIndex = 0;

    void Awake()
    {
        HideAndShow(intIndex);
    }

    /// <summary>
    /// Every page is visited, not only the old and new ones, so objects left active on any other
    /// page are turned off.
    /// </summary>
    void HideAndShow(int intInd)
    {
        for (int i = 0; i <= sa.GetUpperBound(0); i++)
        {
            if (i == intInd)
            {
                lblStoryBoard.Text = sa[i].strStory;
                foreach (GameObject g in sa[i].objStory)
                {
                    g.SetActive(true);
                }

            }
            else
            {
                foreach (GameObject g in sa[i].objStory)
                {
                    g.SetActive(false);
                }

            }
        }



     }


    void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        if (mouseEvent.Source == btnNext)
        {
            intIndex++;
            HideAndShow(intIndex);
        }
        else if (mouseEvent.Source == btnPrevious)
        {
            intIndex--;
            HideAndShow(intIndex);
        }
        else if (mouseEvent.Source == btnDone)
            Application.LoadLevel("CakeWalk");

        // Example with three pages (upper bound 2): at index 1 Next stays, at index 2 Done
        // replaces it.
        if ((intIndex + 1) > sa.GetUpperBound(0))
        {
            btnNext.IsVisible = false;
            btnDone.IsVisible = true;

        }
        else
        {
            btnDone.IsVisible = false;
            btnNext.IsVisible = true;
        }

        if ((intIndex -1) < 0)
            btnPrevious.IsVisible = false;
        else
            btnPrevious.IsVisible = true;



    }





}
