/*
 * Runs the tutorial as an ordered list of panels, each waiting for one TutorialEvent. Start hides
 * the gems, records both camera positions and turns off the enemy spawner; BeginGame turns it back
 * on. Each visibility change of this control starts tutProgress, which checks the current step
 * after fltTimeUntilNext, advances when the check holds, and polls again until the BeginGame step.
 * blnTowerUpgraded and blnTowerSold are public flags that this class reads but never sets.
 */
using UnityEngine;
using System.Collections;



public class TutorialProgress : MonoBehaviour {


   [System.Serializable]
    public class tutorialArray
    {
        public dfSprite tutPanel;
        public TutorialEvent tutEvent;

    }

    /// <summary>
    /// The step order comes from the ta array, not from the order of these values.
    /// </summary>
    public enum TutorialEvent
    {
        MoveCamera,
        ZoomCamera,
        PickUpGems,
        PlaceDragon,
        PlaceDruid,
        PlaceKnight,
        PlaceWizard,
        PlaceWizardGems,
        PlaceGems,
        UpgradeTower,
        UseGem,
        SellTower,
        BeginGame
    }

    public GameObject objBlueGem;
    public GameObject objGreenGem;
    public GameObject objRedGem;

    public bool blnEndTutorial = false;

    public Camera camera1;
    public Camera camera2;
    public Vector3 v3Camera1;
    public Vector3 v3Camera2;
    int intIndex = 0;
    PlayerList pl;
    Stats stats;
    
    public bool blnTowerUpgraded;
    public bool blnTowerSold;


    /// <summary>
    /// Delay before each check; once a camera step passes, it is 0.75 for all later steps.
    /// </summary>
    public float fltTimeUntilNext = 0.5f;
    public tutorialArray[] ta;

    EnemySpawner es;

    public void BeginGame()
    {
        es.gameObject.SetActive(true);
        GetComponent<dfPanel>().IsVisible = false;
    }

    void Start()
    {
        stats = GameObject.Find("Stats").GetComponent<Stats>();
         objRedGem.SetActive(false);
         objGreenGem.SetActive(false);
         objBlueGem.SetActive(false);
         v3Camera1 = camera1.transform.position;
         v3Camera2 = camera2.transform.position;
         es = GameObject.Find("EnemySpawner").GetComponent<EnemySpawner>();
         pl = GameObject.Find("PlayerList").GetComponent<PlayerList>();

         // GameObject.Find above only finds active objects, so the spawner is located first and
         // disabled at the end of the frame, and BeginGame reactivates it through the stored
         // reference.
         StartCoroutine("disableEnemySpawner");
    }

    /// <summary>
    /// Any visibility change, shown or hidden, starts a new polling chain alongside any chain
    /// already running.
    /// </summary>
    public void OnIsVisibleChanged(dfControl control,bool value)
    {
        StartCoroutine("tutProgress");
    }

    IEnumerator disableEnemySpawner()
    {
        yield return new WaitForEndOfFrame();
        es.gameObject.SetActive(false);

    }

    IEnumerator tutProgress()
    {
        yield return new WaitForSeconds(fltTimeUntilNext);
        bool blnMoveAhead= false;
        // A step whose check fails leaves blnMoveAhead false, so the same panel stays and is
        // checked again after the delay.
        switch (ta[intIndex].tutEvent)
        {
            case TutorialEvent.MoveCamera:
                if (MoveCameraCheck() == true)
                {
                    blnMoveAhead = true;
                    fltTimeUntilNext = .75f;
                }
                   
                break;
            case TutorialEvent.ZoomCamera:
                if (ZoomCameraCheck() == true)
                {
                    blnMoveAhead = true;
                    fltTimeUntilNext = .75f;
                }
                   
                break;
            case TutorialEvent.PickUpGems:
                if (GemCheck() == true)
                    blnMoveAhead = true;
                break;
            case TutorialEvent.PlaceDragon:
                if (DefenderCheck(PlayerList.retrieveType.Dragon) == true)
                    blnMoveAhead = true;
                break;
            case TutorialEvent.PlaceDruid:
                if (DefenderCheck(PlayerList.retrieveType.Druid) == true)
                    blnMoveAhead = true;
                break;
            case TutorialEvent.PlaceKnight:
                if (DefenderCheck(PlayerList.retrieveType.Knight) == true)
                    blnMoveAhead = true;                
                break;
            case TutorialEvent.PlaceWizard:
                if (DefenderCheck(PlayerList.retrieveType.Wizard) == true)
                    blnMoveAhead = true;
                break;
            case TutorialEvent.PlaceWizardGems:
                if (WizardGemsCheck() == true)
                    blnMoveAhead = true;
                break;
            case TutorialEvent.UseGem:
                if (UseGemsCheck() == true)
                    blnMoveAhead = true;
                break;
            case TutorialEvent.UpgradeTower:
                if (blnTowerUpgraded == true)
                    blnMoveAhead = true;
                break;
            case TutorialEvent.SellTower:
                if (blnTowerSold == true)
                    blnMoveAhead = true;
                break;
            // This step stops the polling; its panel stays visible until BeginGame() hides this
            // control's panel and enables the spawner.
            case TutorialEvent.BeginGame:
                blnEndTutorial = true;
                break;
        }


        if (blnMoveAhead == true)
        {

            ta[intIndex].tutPanel.IsVisible = false;
            intIndex++;
        }

        // After the last step passes, intIndex is beyond the upper bound and nothing more is shown
        // or polled.
        if (intIndex <= ta.GetUpperBound(0))
        {
            ta[intIndex].tutPanel.IsVisible = true;
            if (blnEndTutorial == false)
                StartCoroutine("tutProgress");
        }

        


    }

    bool MoveCameraCheck()
    {
        // Passes once either camera has moved from the position recorded in Start.
        if ((camera1.transform.position != v3Camera1) || (camera2.transform.position != v3Camera2))
            return true;
        return false;
    }

    bool ZoomCameraCheck()
    {
        // Passing this step also reveals the three gems, and GemCheck then waits for all three to
        // be deactivated.
        if ((camera1.fieldOfView != 84) || (camera2.fieldOfView != 84))
        {
            objRedGem.SetActive(true);
            objGreenGem.SetActive(true);
            objBlueGem.SetActive(true);
            return true;
        }

        return false;
    }


    bool GemCheck()
    {
        if ((objRedGem.activeSelf == false) && (objGreenGem.activeSelf == false) && (objBlueGem.activeSelf == false))
            return true;
        return false;
    }

    bool DefenderCheck(PlayerList.retrieveType rt)
    {
        int intCount = pl.retrieveCount(rt);
          
        if (intCount > 0)
            return true;
        return false;
    }

    bool WizardGemsCheck()
    {
        // Fails while there is no wizard, and passes when that wizard's WizardSpells intSum is
        // exactly 3.
        Player p = pl.GetPlayer(PlayerList.retrieveType.Wizard);

        if (p == null)
            return false;



         WizardSpells w = p.GetComponent<WizardSpells>();

        if (w.intSum == 3)
            return true;
        return false;
    }

    bool UseGemsCheck()
    {
        // Passes once Stats has counted any use of a red, blue or green gem.
        if ((stats.intRedGemsUsed + stats.intBlueGemsUsed + stats.intGreenGemsUsed)!= 0)
            return true;
        return false;
    }
}
