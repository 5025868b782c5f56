/*
 * Tracks a challenge that bodyPartManager feeds when a diet removes enough body parts.
 * Static_addChVal forwards to the instance registered in Awake, adding to the progress and running
 * the base completion check; without an instance it returns false.
 */
using UnityEngine;

public class challenge_bigDiet : challengeImplementation
{
    public static challenge_bigDiet instance;

    private void reward()
    {

    }

    private void manualReward()
    {

    }

    public void addChVal(float val)
    {
        increase(val);
        calculatePercentage(reward, manualReward);
    }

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
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
