using UnityEngine;
using UnityEngine.UI;
using Lean;

/// <summary>
/// The entries in languages must be system language names, such as "German". Their position in the
/// array is the stored languageID.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public string[] languages;
    public LeanLocalization leanLocalization;
    private int index = 0;
    private int maxIndex;
    /// <summary>
    /// if system language is not in the list, use this
    /// </summary>
    public int defauldLanguageID;


    // Use this for initialization
    void Start () {

        // maxIndex = dependend on the availibility of languages in the array
        maxIndex = languages.Length - 1;


        // This runs only on first start. setLanguageBySystemDefault always writes languageID, so
        // the read below finds a stored value.
        if (!PlayerPrefs.HasKey("languageID"))
        {
            setLanguageBySystemDefault();
        }


        // get index of stored language preference
        index = PlayerPrefs.GetInt("languageID");

        // set default language and store in player prefs
        set_language_ID(index);

    }

    /// <summary>
    /// Selects the language matching the device's system language name,
    /// falling back to the default language id.
    /// </summary>
    private void setLanguageBySystemDefault()
    {
        // This is the SystemLanguage enum name. The comparison below is exact and case-sensitive.
        string actDeviceDefaultLang = Application.systemLanguage.ToString();
        Debug.Log("First start, try to set language to:" + actDeviceDefaultLang);

        // langID counts the position, so it stays equal to the index into languages.
        int langID = 0;
        foreach (string l in languages)
        {
            // On first start, check which language is set on the device and if we have a valid transaltion at this point
            if (string.Equals(l, actDeviceDefaultLang))
            {
                Debug.Log("Language found, setting the id: " + langID);
                set_language_ID(langID);
                return;
            }
            langID++;
        }
        Debug.LogWarning("Language '" + actDeviceDefaultLang + "' not found, using defauld language-ID:" + defauldLanguageID);
        set_language_ID(defauldLanguageID);
        return;
    }

    public void set_language_ID(int id)
    {
        // Any id outside 0..maxIndex falls back to the first language. This is what makes cycling
        // wrap: with 3 languages, index 2 -> 3 -> 0.
        if(id > maxIndex)
        {
            id = 0;
            index = 0;
        }
        if (id < 0)
        {
            id = 0;
            index = 0;
        }
       
        PlayerPrefs.SetInt("languageID", id);
        leanLocalization.SetLanguage(languages[id]);
    }

    public void UI_next_language()
    {
        index++;
        set_language_ID(index);
    }
    
}
