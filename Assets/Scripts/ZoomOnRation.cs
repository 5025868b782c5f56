using UnityEngine;

[System.Serializable]
public class RatioZoomHelper
{
    public float start_ratio;
    public float orthographicSize;
    public RatioZoomHelper()
    {
    }
}

public class ZoomOnRation : MonoBehaviour
{
    public RatioZoomHelper[] cameraZoomConfig;
    public float calculatedRatio;

    // Start is called before the first frame update
    void Start()
    {
        //e.g. 1.7777 16:9
        //e.g. 1.333 4:3
        calculatedRatio = (float)Screen.width / (float)Screen.height;



        if (cameraZoomConfig != null)
            foreach (var rat in cameraZoomConfig)
            {
                // Every threshold below the ratio applies in turn, so the last match in array
                // order wins. For example, ratio 1.78 with thresholds 1.3 then 1.7 uses 1.7's
                // size.
                if (calculatedRatio > rat.start_ratio)
                {
                    Camera.main.orthographicSize = rat.orthographicSize;
                }
            }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
