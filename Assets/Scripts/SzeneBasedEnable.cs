using UnityEngine;
using UnityEngine.UI;

public class SzeneBasedEnable : MonoBehaviour {

    public GameObject __toEnableGameobject;
    public string toEnableTag = "AchievmentsCanvas";

    // Use this for initialization
    void Awake()
    {
        __toEnableGameobject = GameObject.FindGameObjectWithTag(toEnableTag);
        // The tag search finds only active objects; an inactive one is looked for among all.
        if (__toEnableGameobject == null)
            foreach (GameObject go in FindObjectsOfType<GameObject>(true))
                if (go.tag == toEnableTag) __toEnableGameobject = go;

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
