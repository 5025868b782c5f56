/*
 * Tints a set of UI Images with one of several preset colors and saves the chosen index in
 * PlayerPrefs. Start counts the presets and applies any stored index again. nextColorIndex cycles
 * through the presets, and alterImageColors applies any color after a 0.1 s delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class canvasImageColorManager : MonoBehaviour
{
    public bool enableOverwrite = true;
    public UnityEngine.Color __lastSetColor;
    public UnityEngine.Color[] preSetColors;
    public UnityEngine.UI.Image[] dependentImages;

    private int colorCnt;
    private int maxColorIndex;
    private int actualIndex = -1;
    private String myColorKey = "actualColorIndex";

    // Use this for initialization
    void Start()
    {
        if (preSetColors != null)
            colorCnt = preSetColors.Length;
        else
            colorCnt = 0;
        // With no presets, maxColorIndex is -1, which makes setColorIndex reject every index.
        maxColorIndex = colorCnt - 1;

        loadColorIndex();
    }

    public void alterImageColors(UnityEngine.Color c)
    {
        StartCoroutine(delayedColoring(c));
    }

    IEnumerator delayedColoring(UnityEngine.Color c)
    {
        yield return new WaitForSeconds(0.1f);
        setColors(c);
    }

    public void setColors(UnityEngine.Color c)
    {
        __lastSetColor = c;
        // __lastSetColor is recorded even when overwriting is disabled.
        if (enableOverwrite == true)
        {
            if (dependentImages != null)
            {
                foreach (UnityEngine.UI.Image i in dependentImages)
                {
                    i.color = c;
                }
            }
            else
            {
                Debug.LogError("Set color not available without target images.");
            }
        }
    }

    public void setColorIndex(int index)
    {
        if (maxColorIndex >= 0)
        {
            if ((index >= 0) && (colorCnt > 0) && (index <= maxColorIndex))
            {
                setColors(preSetColors[index]);
                actualIndex = index;
                PlayerPrefs.SetInt(myColorKey, index);
            }
            else
            {
                // An out-of-range index falls back to preset 0. That index is valid here because
                // maxColorIndex is at least 0, so the recursion ends after one call.
                setColorIndex(0);
                Debug.LogError("Set color by index (" +
                    index.ToString() + ") out of available range 0 to " + maxColorIndex.ToString() + ".");
            }
        }
        else
        {
            Debug.LogError("Set color by index not available without preset colors.");
        }
    }

    public void nextColorIndex()
    {
        actualIndex++;
        // Wraps past the last preset back to the first; for example, with 3 presets index 2 steps
        // to 0.
        if ((actualIndex > maxColorIndex) || (actualIndex < 0))
            actualIndex = 0;
        setColorIndex(actualIndex);
    }


    private void loadColorIndex()
    {
        // Without a saved key, the images keep their current color and actualIndex stays -1, so
        // the first nextColorIndex call picks preset 0.
        if (PlayerPrefs.HasKey(myColorKey))
        {
            actualIndex = PlayerPrefs.GetInt(myColorKey);
            setColorIndex(actualIndex);
        }
    }

}
