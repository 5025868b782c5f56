/*
 * Each coinCollect call adds one to the inherited challenge progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class challenge_CoinCollector : challengeImplementation {

    public void coinCollect()
    {
        increase(1);
    }

    private void reward()
    {
        StartCoroutine(delayedReward());
    }

    IEnumerator delayedReward()
    {
        yield return new WaitForSeconds(0.3f);
    }
}
