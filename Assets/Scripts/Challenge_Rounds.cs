/*
 * Counts finished rounds: each gameoverCount call adds one to the inherited challenge progress.
 */
using UnityEngine;

public class Challenge_Rounds : challengeImplementation {

    public void gameoverCount()
    {
        increase(1);
    }

    private void reward()
    {
    }
}
