/*
 * Exposes the scene's Animator through a static field so any code can fire a trigger with
 * setSceneAnimatorTrigger. The reference is set in Awake and cleared in OnDestroy, so calls made
 * while no instance exists do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class staticAnimatorTrigger : MonoBehaviour
{
    public Animator sceneAnimator;
    public static Animator myAnimator;


    private static staticAnimatorTrigger instance;

    public static void setSceneAnimatorTrigger(string trigger)
    {
        if (myAnimator != null)
        {
            myAnimator.SetTrigger(trigger);
        }
    }
    /////Enables////
    void Awake()
    {
        instance = this;
        myAnimator = sceneAnimator;
    }

    /////Disables///
    void OnDestroy()
    {
        instance = null;
        myAnimator = null;
    }
}
