/*
 * A vortex with fltHealth points that every fltTimeToCheck seconds swallows the overlapping
 * objects on layer lm, deactivating each one and losing one health per object. Start hands its
 * health to MonsterHealthSpawn at frame end to set up the progress bar pb, which every hit
 * updates. At zero health it records a single-colour defeat in Stats and deactivates itself. It
 * then passes the next vortex or the Heart-tagged objects to EnemySpawner.ReMapTargets, or calls
 * EndLevel when there are none.
 */
using UnityEngine;
using System.Collections;

public class Vortex : MonoBehaviour {

    public float fltHealth;
    public float fltTimeToCheck;
    public LayerMask lm;

    public EnemySpawner es;

    Stats stats;
    int intBlue;
    int intGreen;
    int intRed;

    public dfProgressBar pb;
    public dfFollowObject fo;
    MonsterHealthSpawn ms;
    AudioMaster am;
    public bool blnActivateOnDie = false;
    public GameObject objVortextToActivate;

    void Awake()
    {
        es = GameObject.Find("EnemySpawner").GetComponent<EnemySpawner>();
        stats = GameObject.Find("Stats").GetComponent<Stats>();
        am = GameObject.Find("AudioManager").GetComponent<AudioMaster>();
        StartCoroutine(CheckForGems());
    }

    void Start()
    {

        ms = GameObject.Find("GUI").GetComponent<MonsterHealthSpawn>();
        StartCoroutine(AssignPB());
        
    }

    IEnumerator AssignPB()
    {
        yield return new WaitForEndOfFrame();
        ms.AssignPBToVortex(this,fltHealth);
    }

    IEnumerator CheckForGems()
    {
        yield return new WaitForSeconds(fltTimeToCheck);
        Collider[] hitColliders;
        hitColliders = Physics.OverlapSphere(transform.position, 1.175f, lm.value);

        for (int i = 0; i <= hitColliders.GetUpperBound(0); i++)
        {

            // The colour comes from the object's name; an object whose name has none of Red, Green
            // or Blue still costs one health.
            if (hitColliders[i].name.Contains("Red") == true)
                intRed++;
            else if (hitColliders[i].name.Contains("Green") == true)
                intGreen++;
            else if (hitColliders[i].name.Contains("Blue") == true)
                intBlue++;
            fltHealth -= 1;
            hitColliders[i].gameObject.SetActive(false);
            pb.Value = fltHealth;

            am.PlayVortexHitSound();
        }
        if (fltHealth <= 0)
        {
            
            // A colour flag is set only when every coloured object swallowed was that one colour;
            // the counts add up over the vortex's whole life, so mixed colours set no flag.
            if ((intRed != 0) && (intBlue == 0) && (intGreen == 0))
                stats.blnVortexRed = true;
           else if ((intRed == 0) && (intBlue != 0) && (intGreen == 0))
                stats.blnVortexBlue = true;
            else if ((intRed == 0) && (intBlue == 0) && (intGreen != 0))
                stats.blnVortexGreen = true;

            gameObject.transform.position = Vector3.zero;
            pb.IsVisible = false;
            gameObject.SetActive(false);

            GameObject[] objHearts;


            if(blnActivateOnDie == true)
            {
                objVortextToActivate.SetActive(true);
                objHearts = new GameObject[1]{objVortextToActivate};
            }
            else
                objHearts= GameObject.FindGameObjectsWithTag("Heart");

            if (objHearts.Length == 0)
                es.EndLevel();
            else
               es.ReMapTargets(gameObject, objHearts);
            

            

        }
        else
        {
            StartCoroutine(CheckForGems());
        }

    }
}
