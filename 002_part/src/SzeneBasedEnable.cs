using UnityEngine;
using UnityEngine.UI;

public class SzeneBasedEnable : MonoBehaviour {

    public GameObject __toEnableGameobject;
    public string toEnableTag = "AchievmentsCanvas";
    // Hidden on leaving the scene, the object is inactive, which the tag search does not find.
    private static GameObject hiddenGameobject;

    // Use this for initialization
    void Awake()
    {
        __toEnableGameobject = GameObject.FindGameObjectWithTag(toEnableTag);
        if (__toEnableGameobject == null) __toEnableGameobject = hiddenGameobject;

        if (__toEnableGameobject != null)
        {
            __toEnableGameobject.SetActive(true);
        }

 
    }

    void OnDestroy()
    {
        if (__toEnableGameobject != null)
        {
            __toEnableGameobject.SetActive(false);
            hiddenGameobject = __toEnableGameobject;
        }

    }
}
