/*
 * Lets any code request a lottery check through the static testForLotterie. The instance handles
 * the request on its next Update. If the coin balance is at least 100, it fires the hint animator
 * trigger twice, 1.5 seconds apart. The request flag is cleared on Start and OnDestroy, so a
 * request left over from a previous scene does not fire.
 */
using UnityEngine;
using System.Collections;

public class TestForPossibleLotterie : MonoBehaviour {

    public static bool testRequested = false;

    public Animator lotteriePossibleButtonAnimator;
    public string triggerOnPossibleLotterie = "lottery";

    // Use this for initialization
    void Start () {
        testRequested = false;
    }

    public static void testForLotterie()
    {
        testRequested = true;
    }

    public void testForPossibleLotterie()
    {
        if (lotteriePossibleButtonAnimator != null)
        {
            if (CoinBank.getCoinsNoEncryption() >= 100)
            {
                    lotteriePossibleButtonAnimator.SetTrigger(triggerOnPossibleLotterie);
                    StartCoroutine(delayedPossibleLotterieTrigger());

            }
        }
        else
        {
            Debug.LogError("Missing Animator for possible Lotterie-Hint.");
        }
    }

    IEnumerator delayedPossibleLotterieTrigger()
    {
        yield return new WaitForSeconds(1.5f);
        if (lotteriePossibleButtonAnimator != null)
        {
            lotteriePossibleButtonAnimator.SetTrigger(triggerOnPossibleLotterie);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (testRequested)
        {
            // The flag is cleared before the check runs, so one request produces one check.
            testRequested = false;
            testForPossibleLotterie();
        }
    }

    void OnDestroy()
    {
        testRequested = false;
    }
}
