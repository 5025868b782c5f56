/*
 * Counts one step whenever Static_test finds at least three of the four power-up kinds flagged.
 * The static flags are cleared in Awake and OnDestroy so they do not carry over between scenes.
 * They are not cleared after counting, so each further Static_test call with three flags still set
 * adds another step.
 */
using UnityEngine;

public class challenge_powerUp3diff : challengeImplementation
{
    public static bool colSlow = false;
    public static bool colDiet = false;
    public static bool colGlut = false;
    public static bool colPMult = false;

    public static challenge_powerUp3diff instance;

    private void reward()
    {

    }

    private void manualReward()
    {

    }

    public static void Static_test()
    {
        // Example: slow, diet and gluttony flagged gives 3, so one step is added; only two flagged
        // adds nothing.
        int collectedKinds = 0;
        if (colSlow) { collectedKinds++; }
        if (colDiet) { collectedKinds++; }
        if (colGlut) { collectedKinds++; }
        if (colPMult) { collectedKinds++; }
        if(collectedKinds >= 3) { Static_addChVal(1); }
    }

    public void addChVal(float val)
    {
        increase(val);
        calculatePercentage(reward, manualReward);
    }

    /// <summary>
    /// Returns false and drops the value when no instance is loaded.
    /// </summary>
    public static bool Static_addChVal(float val)
    {
        if (instance != null)
        {
            instance.addChVal(val);
            return true;
        }
        return false;
    }

    void Awake()
    {
        colSlow = false;
        colDiet = false;
        colGlut = false;
        colPMult = false;
        instance = this;
    }

    void OnDestroy()
    {
        colSlow = false;
        colDiet = false;
        colGlut = false;
        colPMult = false;
        instance = null;
    }
}
