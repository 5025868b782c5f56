/*
 * Turns horizontal mouse or touch drags into a fractional selection position for PlayerSelector,
 * keeping inertia after release and easing toward whole-number positions. Drag speed is sampled
 * every third fixed step. randomSwipe switches to lottery mode: a random, capped speed moves the
 * position, friction brakes it, and once PlayerSelector reports a stable selection the target is
 * unlocked and the result is sent to lotterieManager. Two independent block flags, one timed and
 * one switched, freeze swiping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class massSwipe : MonoBehaviour {


    Vector3 startPosition;
    Vector3 stopPosition;
    Vector3 swipe;
    Vector3 lastPosition;
    Vector3 swipeSpeed;
    Vector3 clampedSpeed;
    Vector3 incrementedPosition;
    bool pressed;
    bool oldPressed;

    /// <summary>
    /// Set to -1 / screen width in Start, so a drag to the right (which makes swipeSpeed negative)
    /// moves the position up. It stays 1 until Start runs.
    /// </summary>
    float scaleFactor = 1f;

    /// <summary>
    /// The fraction of the coasting speed lost each fixed step after release. lerpToInt is the
    /// fraction of the distance to the nearest integer closed each step.
    /// </summary>
    [Range(0, 0.3f)] public float damping = 0.05f;
    [Range(0, 0.3f)] public float lerpToInt = 0.05f;
    [Range(0.1f, 10f)] public float hapticScaleFactor = 5f;
    [Range(1f, 5f)] public float lotterieBrake = 0.05f;
    [Range(10, 30f)] public float maxLotterieSpeed = 10f;
    [Range(100, 2000f)] public float lotterieRange = 500f;

    public PlayerSelector ps;
    public lotterieManager lm;

    public bool randomActive;

    bool movementBlocked;
    bool movementBlocked2;

    bool noFrictionWhileRandom;

    // Use this for initialization
    void Start () {
        float screenWidth = Screen.width;
        scaleFactor = -1 / screenWidth;
        
        
    }

    public void setPosition(float pos)
    {
        incrementedPosition.x = pos;
    }

    int cnt = 0;
    private void everyThirdFixedUpdate()
    {
        if (!randomActive && pressed && !movementBlocked && !movementBlocked2)
        {
            // Gives an average per fixed step over the three steps. Example: moving 30 px right
            // gives swipeSpeed.x = -10, which with width 1080 and hapticScaleFactor 5 moves the
            // position about 0.046 per step.
            swipeSpeed = (lastPosition - Input.mousePosition);
            lastPosition = Input.mousePosition;
            swipeSpeed /= 3f;
        }
    }

    public void setNoFrictionWhileRandom (bool enable)
    {
        noFrictionWhileRandom = enable;
    }

    // Update is called once per frame
    void FixedUpdate () {
        cnt++;
        if (cnt >= 3)
        {
            everyThirdFixedUpdate();
            cnt = 0;
        }
        if (!randomActive)
        {
            // Haptic Swipe like on Netflix Account-Selection..
            if(Input.GetMouseButton(0)) //我们检测鼠标的按钮是否按下
            {
                pressed = true;
            }
            else
            {
                pressed = false;
            }

            // On press, onKlick resets lastPosition, so the first sample does not include pointer
            // travel made while not pressed.
            if (!oldPressed && pressed)
            {
                onKlick();
            }
            if (oldPressed && !pressed)
            {
                onRelease();
            }
            if (!movementBlocked)
            {
                if (!movementBlocked2)
                {
                    if (pressed)
                    {
                        incrementedPosition += swipeSpeed * scaleFactor * hapticScaleFactor;
                    }
                    else
                    {
                        swipeSpeed = Vector3.Lerp(swipeSpeed, Vector3.zero, damping);
                        incrementedPosition += swipeSpeed * scaleFactor * hapticScaleFactor;
                        // Example with lerpToInt 0.05: position 2.6 moves to 2.62, easing onto
                        // index 3.
                        incrementedPosition.x = Mathf.Lerp(incrementedPosition.x, Mathf.RoundToInt(incrementedPosition.x), lerpToInt);
                    }
                }
                else
                {

                    // While the switched block is on, the position snaps to a whole number and
                    // lastPosition keeps following the pointer, so lifting the block causes no
                    // jump.
                    incrementedPosition.x = Mathf.RoundToInt(incrementedPosition.x);
                    swipeSpeed = Vector3.zero;
                    if (pressed)
                    {
                        lastPosition = Input.mousePosition;
                    }
                }
                
            }
            else
            {
                swipeSpeed = Vector3.zero;
                if (pressed)
                {
                    lastPosition = Input.mousePosition;
                }
            }
            
            // The value PlayerSelector returns replaces the position, so any adjustment it makes
            // persists.
            incrementedPosition.x = ps.setOffset(incrementedPosition.x);
            oldPressed = pressed;
        }
        else
        {
            // disable swipe movement and enable lotterie movement

            if (swipeSpeed.magnitude > maxLotterieSpeed)
            {
                // If the magnitude of the actual speed is too high, normalize the speed and set speed to maxSpeed
                clampedSpeed = swipeSpeed.normalized * maxLotterieSpeed;
            }
            else
            {
                clampedSpeed = swipeSpeed;
            }
            
            // With the default cap of 10 and hapticScaleFactor 5, this moves at most 0.15 per
            // step. The 500 to 1000 start speed from randomSwipe stays capped until braking brings
            // it below the cap.
            float scaleFactorLotterie = 0.003f;
            incrementedPosition += clampedSpeed * scaleFactorLotterie * hapticScaleFactor;

            // With noFrictionWhileRandom set, neither snapping nor braking happens, so the spin
            // keeps its speed until the flag is cleared.
            if (!noFrictionWhileRandom)
            {
                incrementedPosition.x = Mathf.Lerp(incrementedPosition.x, Mathf.RoundToInt(incrementedPosition.x), lerpToInt);
            }
            incrementedPosition.x = ps.setOffset_dirChange(incrementedPosition.x);
            // Reached on every step while the selection is stable. If the target cannot be
            // unlocked, a free spin is started again.
            if (ps.isSelectionStable())
            {
                if (ps.getLotUnlockable())
                {
                    // If an item is unlockable, unlock it.
                    bool success = ps.unlockActualPlayer(true);
                    randomActive = false;
                    swipeSpeed = Vector3.zero;

                    // setUnlockSuccess runs before setLotterieDone, so an ability draw can mark
                    // itself active before lotterieManager checks for it.
                    lm.setUnlockSuccess(success);
                    lm.setLotterieDone();
                }
                else
                {
                    lm.startFreeLotterie();
                }

            }

            if (!noFrictionWhileRandom)
            {
                // Braking acts on the raw speed, not the capped one. Once the speed is within one
                // brake step of zero, it is set exactly to zero.
                if(Mathf.Abs(swipeSpeed.x) > lotterieBrake)
                {
                    if (swipeSpeed.x > 0)
                    {
                        swipeSpeed.x -= lotterieBrake;
                    }
                    else
                    {
                        swipeSpeed.x += lotterieBrake;
                    }
                }
                else
                {
                    swipeSpeed.x = 0;
                }
            }
            
        }
    }

    public void blockMovement(bool enable)
    {
        movementBlocked2 = enable;
    }


    public void blockMovement (float time)
    {
        // Each call starts its own timer, so with overlapping calls the earliest expiry clears the
        // block.
        movementBlocked = true;
        StartCoroutine(delayBlock(time));
        swipeSpeed = Vector3.zero;        
    }

    IEnumerator delayBlock (float time)
    {
        yield return new WaitForSeconds(time);
        movementBlocked = false;
        swipeSpeed = Vector3.zero;
    }



    void onKlick()
    {
        startPosition = Input.mousePosition;
        lastPosition = startPosition;
    }

    void onRelease()
    {
        stopPosition = Input.mousePosition;
        processSwipe();
    }

    void processSwipe()
    {
        swipe = stopPosition - startPosition;
        startPosition = stopPosition = Vector3.zero;
        
    }

    public void randomSwipe ()
    {
        randomActive = true;
        swipeSpeed = Vector3.zero;
        // Only x is set, and its sign is chosen with equal odds below.
        swipeSpeed.x = UnityEngine.Random.Range(lotterieRange, 2 * lotterieRange);

        int direction = UnityEngine.Random.Range(0, 2);
        if (direction == 0) swipeSpeed *= -1;

    }

    public void stopMovement()
    {
        blockMovement(1.0f);       
    }
}
