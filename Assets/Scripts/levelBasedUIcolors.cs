/*
 * Applies one colour to a set of UI images at Start, and again whenever setColors is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelBasedUIcolors : MonoBehaviour {

    public Color imageColor;
    public Image[] dependentImages;

    public bool enableOverwrite = true;



	// Use this for initialization
	void Start () {
        setColors(imageColor);
	}

    public void setColors(Color c)
    {
        // When enableOverwrite is off, the call does nothing at all, not even the error log.
        if (enableOverwrite)
        {
            if (dependentImages != null)
            {
                foreach (Image I in dependentImages)
                {
                    I.color = c;
                }
            }
            else
            {
                Debug.LogError("Set color not available without target images.");
            }
        }
    }
	
}
