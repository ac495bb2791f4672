/*
 * Starts the ad SDK, plays the start audio when the Audio pref is zero, sets the frame rate and
 * the lowest quality level, and when the panel is clicked shows the loading sprite and loads
 * MainMenu.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {

    public dfPanel _panel;
    public AudioClip soundToPlay;
    public dfSprite sprLoading;
    public AudioSource asStart;
    string appKey;
    // Use this for initialization
    void Start ()
    {
        appKey = "YOUR_APPODEAL_APP_KEY";
        Appodeal.initialize(appKey);
        
        _panel = GetComponent<dfPanel>();
        if (PlayerPrefs.GetInt("Audio") == 0)
            asStart.Play();


        int fps = PlayerPrefs.GetInt("FPS");
        if (fps <= 29)
            Application.targetFrameRate = 60;

        // On first launch 60 is saved as FPS; the target frame rate always ends up as the saved
        // value.
        if (PlayerPrefs.HasKey("FPS"))
            fps = PlayerPrefs.GetInt("FPS");
        else
        {
            fps = 60;
            PlayerPrefs.SetInt("FPS", fps);
            PlayerPrefs.Save();
        }

        Application.targetFrameRate = fps;


        QualitySettings.SetQualityLevel(0, true);
        if (PlayerPrefs.GetInt("Audio") == 0)
            GetComponent<AudioSource>().PlayOneShot(soundToPlay);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        if (mouseEvent.Source == _panel)
        {
            _panel.IsVisible = false;
            sprLoading.IsVisible = true;
            Application.LoadLevel("MainMenu");
            
        }
    }
}
