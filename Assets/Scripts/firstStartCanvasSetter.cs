/*
 * Shows a first-launch canvas once: while the "firstStartUp" flag reads 0, including when it was
 * never saved, this hides the listed canvases, enables one canvas and stores 1.
 */
using UnityEngine;

public class firstStartCanvasSetter : MonoBehaviour
{

    public Canvas[] canvasToDeactivate;
    public Canvas canvasToActivate;

    void Start()
    {
        if (PlayerPrefs.GetInt("firstStartUp") == 0)
        {
            if (canvasToDeactivate != null)
            {
                foreach (Canvas c in canvasToDeactivate)
                    c.enabled = false;
            }

            if (canvasToActivate != null)
                canvasToActivate.enabled = true;
          
            PlayerPrefs.SetInt("firstStartUp", 1);
        }

    }

}
