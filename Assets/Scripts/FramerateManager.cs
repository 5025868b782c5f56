/*
 * Applies a saved frame-rate cap setting. Start reads the stored flag, sets the toggle and
 * Application.targetFrameRate, and shows the state in the optional display widgets. The toggle's
 * change handler saves the new flag to PlayerPrefs and then runs the same path again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FramerateManager : MonoBehaviour
{

    public Toggle Framerate_toggle;
    public int onFramerate = 30;
    public int offFramerate = 60;
    public Toggle optToggleShowState;
    public Text optTextForState;
    public string onText = "30 FPS";
    public string offText = "60 FPS";
    private int frameSet;
    private string keyFrame = "FrameLimitEnabled";


    // Use this for initialization
    void Start()
    {
        computeSettings();
    }


    private void computeSettings()
    {
        // GetInt returns 0 when the key has never been saved, so the first launch uses
        // offFramerate, which is 60 by default.
        frameSet = PlayerPrefs.GetInt(keyFrame);
        if (frameSet == 1) // was set apk closing
        {
            if (Framerate_toggle != null)
            {
                Framerate_toggle.isOn = true;
            }
            Application.targetFrameRate = onFramerate;

        }
        // Only 1 and 0 are handled; any other stored value leaves targetFrameRate and the toggle
        // as they were.
        if (frameSet == 0)
        {
            if (Framerate_toggle != null)
            {
                Framerate_toggle.isOn = false;
            }
            Application.targetFrameRate = offFramerate;
        }

        if (Framerate_toggle != null)
            actualizeUI(Framerate_toggle.isOn);
    }

    public void changeFrameSetting()
    {

        // Reads the toggle without a null check, so Framerate_toggle has to be assigned for this
        // handler to work.
        bool _on_Off = Framerate_toggle.isOn;
        if (_on_Off == true)
        {
            PlayerPrefs.SetInt(keyFrame, 1);
        }
        else
        {
            PlayerPrefs.SetInt(keyFrame, 0);
        }

        computeSettings();
    }

    private void actualizeUI(bool onOff)
    {
        if (optToggleShowState != null)
        {
            optToggleShowState.isOn = onOff;
        }
        if (optTextForState != null)
        {
            if (onOff == true)
                optTextForState.text = onText;
            else
                optTextForState.text = offText;
        }
    }

}
