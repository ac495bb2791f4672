/*
 * Blocks a level until PlayerData.CheckMediumComplete reports true for the loaded level name. When
 * it does not, the Stats panel is hidden and the lose-heart sound plays while the stop screen
 * stays; otherwise the stop sprite is destroyed and this panel hidden. Home loads MainMenu and
 * Back loads the level with the previous build index.
 */
using UnityEngine;

public class StopNotReady : MonoBehaviour {

    public Stats stats;
    public PlayerData pd;
    public dfPanel _panel;

    public GameObject sprStop;

    public dfButton btnBack;
    public dfButton btnHome;

    void Start()
    {
        pd = GameObject.Find("PlayerDataManager").GetComponent<PlayerData>();
        stats = GameObject.Find("Stats").GetComponent<Stats>();
        if (pd.CheckMediumComplete(Application.loadedLevelName) == false)
        {
            stats.act._panel.IsVisible = false;
            stats.am.PlayLoseHeart();
        }

        else
        {
            Destroy(sprStop);
            _panel.IsVisible = false;
        }

    }

    void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        if (mouseEvent.Source == btnHome)
        {
            stats.am.PlayLoadLevelSound();
            Application.LoadLevel("MainMenu");
        }
        if (mouseEvent.Source == btnBack)
        {
            stats.am.PlayLoadLevelSound();
            Application.LoadLevel(Application.loadedLevel - 1);
        }
    }
}
