/*
 * Shows a stored frame-rate setting on a slider and label, and updates the number and label as the
 * slider moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPSManager : MonoBehaviour
{
    public dfSlider slider;
    public dfLabel lblLabel;
    public int intFPS;
    AudioMaster am;

    // Use this for initialization
    void Start()
    {
        // GetInt returns 0 when no "FPS" key has been saved.
        intFPS = PlayerPrefs.GetInt("FPS");
        lblLabel.Text = intFPS.ToString();

        StartCoroutine(FixSlider());

        am = GameObject.Find("AudioManager").GetComponent<AudioMaster>( );
    }

    public IEnumerator FixSlider()
    {
        yield return new WaitForEndOfFrame();
        // This runs at the end of the frame, after Start. The label is then read back from the
        // slider, so it shows the value the slider actually holds.
        slider.Value = intFPS;
        lblLabel.Text = Mathf.RoundToInt(slider.Value).ToString();
    }

    public void OnValueChanged(dfControl control, float value)
    {
        // Rounds the slider value; for example, 59.6 becomes 60.
        intFPS = Mathf.RoundToInt(value);
        lblLabel.Text = intFPS.ToString();

        // The sound plays only once Start has found an AudioMaster on the AudioManager object.
        if(am != null)
        {
            am.PlayMenuNextSound();
        }
    }
}
