/*
 * Shows the snake's current and maximum body count as "current/max" text each frame. Other code
 * writes both values into the shared static fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class BodyValueShow : MonoBehaviour
{
    public Text bodyText;
    public static int maxBodyNr;
    public static int actBodyNr;

    /// <summary>
    /// Both counters reset to zero when the scene loads, because static values would otherwise
    /// carry over from the previous scene.
    /// </summary>
    void Awake()
    {
        maxBodyNr = 0;
        actBodyNr = 0;
    }

    // Update is called once per frame
    void Update()
    {
        bodyText.text = actBodyNr.ToString() + "/" + maxBodyNr.ToString();
    }
}
