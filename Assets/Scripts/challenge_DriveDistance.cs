/*
 * Each DistanceIncrease call adds one to the progress, then has the base class check completion
 * with reward as the callback.
 */
using UnityEngine;

public class challenge_DriveDistance : challengeImplementation {

    public void DistanceIncrease()
    {
        increase(1);
        calculatePercentage(reward, null);
    }

    private void reward()
    {
    }
}
