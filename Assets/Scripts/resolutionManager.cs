/*
 * Manages screen resolution in two modes and saves the choice. In modeUniMobile, each
 * uniResolutions entry scales the first recorded screen size by a factor, and the step methods
 * cycle through them, with index -1 meaning the unscaled native size. In modePcSystem, a Dropdown
 * lists Screen.resolutions, and stepping moves its value; dropDownSelectResolution applies and
 * saves the chosen entry. Start records the native size once, fills the dropdown, loads the saved
 * resolution and refreshes the labels.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class resolutionManager : MonoBehaviour
{

    public enum modes
    {
        modeUniMobile = 1,
        modePcSystem = 2
    };

    [Serializable]
    public class uniResolution
    {
        public String displayedText;
        /// <summary>
        /// Multiplier on the native width and height; for example, 0.5 on 1920x1080 gives 960x540,
        /// truncated to int.
        /// </summary>
        public float factorFromInitialResolution;
    }

    private int nrOfAvailableResolutions;

    private int nrOfSystemResolutions;

    private Resolution[] availableResolutions;

    public uniResolution[] uniResolutions;
    private Vector2 startUpResolution;
    private int resX, resY;
    private Vector2 nativeResolution;

    public Text resolutionText;
    public Text uniResolutionText;
    public Dropdown SystemResolutionSelector;

    /// <summary>
    /// Index into uniResolutions in mobile mode, where -1 means native, or into Screen.resolutions
    /// in PC mode; both modes share this field and its saved key.
    /// </summary>
    private int __actualResolutionIndex;

    public modes actualResMode = modes.modeUniMobile;

    public string nativeResolutionString = "FULL";
    private string uniResolutionString = String.Empty;

    private string KeyResX = "gameResX";
    private string KeyResY = "gameResY";
    private string KeyIndex = "gameResIndex";
    private string KeyInitX = "initX";
    private string KeyInitY = "initY";

    // Use this for initialization
    void Start()
    {
        uniResolutionString = nativeResolutionString;
        getNativeResolution();

        availableResolutions = Screen.resolutions;
        nrOfSystemResolutions = availableResolutions.Length;
        nrOfAvailableResolutions = uniResolutions.Length;

        if (SystemResolutionSelector != null)
        {
            SystemResolutionSelector.ClearOptions();
            foreach (Resolution r in availableResolutions)
            {
                Dropdown.OptionData o = new Dropdown.OptionData();
                o.text = r.width.ToString() + "x" + r.height.ToString();
                SystemResolutionSelector.options.Add(o);
            }
        }

        loadActualResolution();
        actualizeUi();

        // This is set after loadActualResolution, so it is still zero while loading; loading uses
        // nativeResolution directly.
        startUpResolution = nativeResolution;

        if (actualResMode == modes.modePcSystem)
        {
            Debug.LogError("The script 'resolutionManager' on the Gameobject " + gameObject.name +
                " was set to 'modePcSystem'. This will not work with Android-builds, because there are " +
                "no preadjusted resolutins available. Pleas use the mode 'ModeUniMobile' instead");
        }
        if ((actualResMode == modes.modePcSystem) && (SystemResolutionSelector == null))
        {
            Debug.LogError("The script 'resolutionManager' on the Gameobject " + gameObject.name +
                ": Please provide a dropdown gadget to enable the mode 'modePcSystem'");
        }
    }

    public void dropDownSelectResolution(int index)
    {
        if (index < nrOfSystemResolutions)
        {
            resX = availableResolutions[index].width;
            resY = availableResolutions[index].height;
            Screen.SetResolution(resX, resY, true);
            __actualResolutionIndex = index;
            saveActualResolution();
        }
    }

    private void getNativeResolution()
    {
        // The first screen size is stored under initX and initY on the first run and read back on
        // later runs, so scaling stays based on that size even after SetResolution has changed
        // Screen.width and Screen.height.
        if ((PlayerPrefs.HasKey(KeyInitX)) && (PlayerPrefs.HasKey(KeyInitY)))
        {
            nativeResolution.x = PlayerPrefs.GetInt(KeyInitX);
            nativeResolution.y = PlayerPrefs.GetInt(KeyInitY);
        }
        else
        {
            PlayerPrefs.SetInt(KeyInitX, Screen.width);
            PlayerPrefs.SetInt(KeyInitY, Screen.height);
            nativeResolution.x = PlayerPrefs.GetInt(KeyInitX);
            nativeResolution.y = PlayerPrefs.GetInt(KeyInitY);
        }
    }

    private void actualizeUi()
    {
        if (resolutionText != null)
            resolutionText.text = resX.ToString() + "x" + resY.ToString();
        if (uniResolutionText != null)
            uniResolutionText.text = uniResolutionString;
    }

    public void nextHigherResolution()
    {
        int rind;
        if ((actualResMode == modes.modePcSystem) && (SystemResolutionSelector != null))
        {
            __actualResolutionIndex++;
            rind = __actualResolutionIndex;
            // In PC mode, stepping stops at the ends instead of wrapping. Nothing is applied or
            // saved here; setting the dropdown's value fires its onValueChanged event when the
            // value changes.
            if (rind > (nrOfSystemResolutions - 1))
            {
                rind = (nrOfSystemResolutions - 1);
                __actualResolutionIndex = rind;
            }

            SystemResolutionSelector.value = rind;
        }
        else
        {
            __actualResolutionIndex++;
            rind = __actualResolutionIndex;
            // Mobile mode wraps past the last preset to -1, the native size; for example, with 3
            // presets index 2 steps to -1 and the next step goes to 0.
            if (rind > (nrOfAvailableResolutions - 1))
            {
                rind = -1;
                __actualResolutionIndex = -1;
            }

            setResolutionByIndex(rind);

            actualizeUi();
            saveActualResolution();
        }
    }

    public void nextLowerResolution()
    {
        int rind;

        if ((actualResMode == modes.modePcSystem) && (SystemResolutionSelector != null))
        {
            __actualResolutionIndex--;
            rind = __actualResolutionIndex;
            if (rind < 0)
            {
                rind = 0;
                __actualResolutionIndex = rind;
            }

            SystemResolutionSelector.value = rind;
        }
        else
        {
            __actualResolutionIndex--;
            rind = __actualResolutionIndex;
            // Stepping down goes from 0 to -1, the native size, and then from -1 to the last
            // preset, nrOfAvailableResolutions - 1.
            if (rind < -1)
            {
                rind = nrOfAvailableResolutions - 1;
                __actualResolutionIndex = rind;
            }

            setResolutionByIndex(rind);
            actualizeUi();
            saveActualResolution();
        }
    }

    private void setResolutionByIndex(int index)
    {
        // Any index outside the presets, including -1, restores the startup size and shows
        // nativeResolutionString.
        if ((index >= 0) && (index < (nrOfAvailableResolutions)))
        {
            resX = (int)(uniResolutions[index].factorFromInitialResolution * nativeResolution.x);
            resY = (int)(uniResolutions[index].factorFromInitialResolution * nativeResolution.y);
            uniResolutionString = uniResolutions[index].displayedText;
        }
        else
        {
            resX = (int)(startUpResolution.x);
            resY = (int)(startUpResolution.y);
            uniResolutionString = nativeResolutionString;
        }
        // Every resolution change requests fullscreen.
        Screen.SetResolution(resX, resY, true);
    }



    private void loadActualResolution()
    {


        if ((PlayerPrefs.HasKey(KeyResX)) && (PlayerPrefs.HasKey(KeyResY)))
        {
            resX = PlayerPrefs.GetInt(KeyResX);
            resY = PlayerPrefs.GetInt(KeyResY);
            __actualResolutionIndex = PlayerPrefs.GetInt(KeyIndex);
            // Stored sizes smaller than 320x240 are not applied, though resX and resY still take
            // the stored values for the label.
            if ((resX >= 320) && (resY >= 240))
            {
                Screen.SetResolution(resX, resY, true);
            }
        }
        else
        {
            //if no value set use default screen resolution
            resX = (int)(nativeResolution.x);
            resY = (int)(nativeResolution.y);
            __actualResolutionIndex = -1;
        }


        // The saved index selects the label only when it falls inside uniResolutions; otherwise
        // the native label is shown.
        if ((__actualResolutionIndex >= 0) && (__actualResolutionIndex < (uniResolutions.Length)))
            uniResolutionString = uniResolutions[__actualResolutionIndex].displayedText;
        else
            uniResolutionString = nativeResolutionString;


        // In PC mode the saved index is pushed into the dropdown; setting its value fires
        // onValueChanged when the value differs.
        if ((actualResMode == modes.modePcSystem) && (SystemResolutionSelector != null) && (__actualResolutionIndex < nrOfSystemResolutions))
        {
            SystemResolutionSelector.value = __actualResolutionIndex;
        }

    }

    private void saveActualResolution()
    {
        // The index is saved together with the size so loadActualResolution can restore both the
        // label and the stepping position.
        PlayerPrefs.SetInt(KeyResX, resX);
        PlayerPrefs.SetInt(KeyResY, resY);
        PlayerPrefs.SetInt(KeyIndex, __actualResolutionIndex);
    }

}
