/*
 * Cycles a settings button through a list of options, showing each option's text and sprite, and
 * stores the chosen index as an int under prefsKey in PlayerPrefs. Start checks the default, then
 * either loads the stored index or seeds it, and draws the button. upperOption and lowerOption
 * wrap around the list, then save and redraw on each click. The label is refreshed every frame, so
 * a translated Text that changes later is picked up; the image is set only when the option
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchThroug_Prefs : MonoBehaviour {

    public string prefsKey = "swichtThrough";

    /// <summary>
    /// When translatedText is set, its current text is used as the label; standardText is the
    /// fallback.
    /// </summary>
    [System.Serializable]
    public struct options
    {
        public string standardText;
        public Text translatedText;
        public Sprite image;
    }
    public options[] switchableOptions;
    public int standardOption;

    public int __actualOption;

    private int optionLen;

    public Text ButtonText;
    public Image OptionImage;
    // Use this for initialization

    void Start () {

        optionLen = switchableOptions.Length;
        // An out-of-range default falls back to index 0.
        if ((standardOption >= optionLen)||(standardOption < 0))
        {

            Debug.LogWarning("Selected standard " + standardOption + " option is not available");
            standardOption = 0;

        }
        if (PlayerPrefs.HasKey(prefsKey))
        {
            __actualOption = PlayerPrefs.GetInt(prefsKey);

            // A stored index out of range, such as 5 with three options, is reset to 0 in memory.
            // It is not written back until the next switch.
            testActualOption();
        }
        else
        {
            __actualOption = standardOption;
            saveActualOption();
        }

        actualizeUI();
        actualizeImage();
    }

    void testActualOption()
    {
        if ((__actualOption >= optionLen) || (__actualOption < 0))
        {

            Debug.LogWarning("Actual selected option " + __actualOption + " is not available");
            __actualOption = 0;

        }
    }

    void saveActualOption()
    {
        PlayerPrefs.SetInt(prefsKey, __actualOption);
    }

    // Update is called once per frame
    void Update () {
        actualizeUI();

    }

    public void upperOption()
    {
        __actualOption = __actualOption + 1;
        if (__actualOption >= optionLen)
        {
            __actualOption = 0;
        }
        saveActualOption();
        actualizeUI();
        actualizeImage();
    }

    public void lowerOption()
    {
        __actualOption = __actualOption - 1;
        if (__actualOption < 0)
        {
            // Wraps backwards: from index 0 with three options, it goes to 2.
            __actualOption = optionLen - 1;
        }
        saveActualOption();
        actualizeUI();
        actualizeImage();
    }

    private void actualizeUI()
    {
        // With an empty options array, optionLen is 0, so no index passes this check and nothing
        // is drawn.
        if ((__actualOption < optionLen) && (__actualOption >= 0))
        {
            if (ButtonText != null)
            {

                if (switchableOptions[__actualOption].translatedText != null)
                {
                    ButtonText.text = switchableOptions[__actualOption].translatedText.text;
                }
                else {

                    ButtonText.text = switchableOptions[__actualOption].standardText;
                }
            }
        }       
    }

    private void actualizeImage()
    {
        if ((__actualOption < optionLen) && (__actualOption >= 0))
        {
            if ((OptionImage != null) && (switchableOptions[__actualOption].image != null))
            {
                OptionImage.sprite = switchableOptions[__actualOption].image;
            }
        }
    }


}
