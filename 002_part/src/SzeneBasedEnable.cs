using UnityEngine;
using UnityEngine.UI;

public class SzeneBasedEnable : MonoBehaviour {

    public GameObject __toEnableGameobject;
    public string toEnableTag = "AchievmentsCanvas";

    // Use this for initialization
    void Awake()
    {
        __toEnableGameobject = GameObject.FindGameObjectWithTag(toEnableTag);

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
        }

    }
}
