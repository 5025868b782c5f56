/*
 * Switches a light's shadows between hard and none from a saved on/off choice. Start reads the
 * stored flag into __ShadowOn and the toggle, then setShadow applies it to mylight. The toggle
 * handler changeShadow saves the new value and applies it again. Update redraws the optional state
 * widgets from __ShadowOn every frame, so changes to the translated label texts appear at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ShadowManager : MonoBehaviour
{

    public Toggle Shadow_toggle;
    public Light mylight;
    public Toggle optToggleShowState;
    public Text optTextForState;
    public Text translatedOnText;
    public Text translatedOffText;
    public string onText = "ON";
    public string offText = "OFF";

    private bool __ShadowOn;

    private int ShadowsSet;
    private string keyShadow = "ShadowEnabled";



    // Use this for initialization
    void Start()
    {
        computeSettings();
    }

    // Update is called once per frame
    void Update()
    {
        actualizeUI(__ShadowOn);
    }

    void setShadow()
    {

        // mylight is used without a null check, so it has to be assigned before Start runs.
        if (__ShadowOn == true)
        {
            mylight.shadows = LightShadows.Hard;
        }
        else
        {
            mylight.shadows = LightShadows.None;
        }

        actualizeUI(__ShadowOn);
    }



    public void changeShadow()
    {

        // Without a toggle, the handler does nothing: it neither saves nor applies a value.
        if (Shadow_toggle != null)
        {
            if (Shadow_toggle.isOn == true)
            {
                __ShadowOn = true;
                PlayerPrefs.SetInt(keyShadow, 1);
            }
            else
            {
                __ShadowOn = false;
                PlayerPrefs.SetInt(keyShadow, 0);
            }

            setShadow();
        }

    }




    private void computeSettings()
    {
        ShadowsSet = PlayerPrefs.GetInt(keyShadow);
        // A missing key reads as 0, so shadows start off; any stored value other than 0 counts as
        // on.
        if (ShadowsSet == 0)
        {
            __ShadowOn = false;
            if (Shadow_toggle != null)
            {
                Shadow_toggle.isOn = false;
            }
        }
        else
        {
            __ShadowOn = true;
            if (Shadow_toggle != null)
            {
                Shadow_toggle.isOn = true;
            }
        }
        setShadow();
    }

    IEnumerator cyclic()
    {
        yield return new WaitForSeconds(0.1f);
        actualizeUI(__ShadowOn);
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
            {
                // Text from the translated label objects takes precedence; onText and offText are
                // used only when those labels are not assigned.
                if (translatedOnText != null)
                {
                    optTextForState.text = translatedOnText.text;
                }
                else
                    optTextForState.text = onText;
            }
            else
            {
                if (translatedOffText != null)
                {
                    optTextForState.text = translatedOffText.text;
                }
                else
                    optTextForState.text = offText;
            }
        }
    }

}
