/*
 * Runs the daily challenge rotation. At Start it stamps the current time, collects every active
 * challengeImplementation in the scene, lets each load its saved state, and then compares the
 * stored date with today's. On a new day it resets all challenges and activates one at random.
 * Today's date is stored on every start, and each challenge saves itself when this object is
 * destroyed. Challenges read challengesEnabled before accepting progress and drive the shared
 * slider through setPercentageBar.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeTimer : MonoBehaviour {

    public DateTime timer;
    private string challengeKey = "last_ch";
    private bool isInitialized = false;
    /// <summary>
    /// Read by each challenge in increase and calculatePercentage; while false, progress is
    /// ignored.
    /// </summary>
    public bool challengesEnabled = true;
    /// <summary>
    /// When set, the next Update rerolls the active challenge once and clears the flag again.
    /// </summary>
    public bool reset = false;

    // progressbar
    public Slider challengePercentage_Slider; // progressBarDisplay
    public Image sliderImage = null; // only needed to change the color of the slider
    public Color sliderColorNormal;
    public Color sliderColorFinished;

    /// <summary>
    /// Overwritten at Start by the challenges found in the scene, so Inspector assignments here are
    /// replaced.
    /// </summary>
    public challengeImplementation[] __challenges;

    private void Initialize()
    {
        timer = System.DateTime.Now;
        isInitialized = true;
    }

    #region control Progressbar
    public void setPercentageBar(float percentage)
    {
        if (challengePercentage_Slider != null)
        {
            challengePercentage_Slider.value = percentage;

            // set the color of the slider
            if(sliderImage != null)
            {
                // Approximately lets a value only nearly 1, such as 0.9999999, show the finished
                // color; 0.5 keeps the normal color.
                if (Mathf.Approximately(percentage, 1))
                {
                    sliderImage.color = sliderColorFinished;
                }
                else
                {
                    sliderImage.color = sliderColorNormal;
                }
            }
        }
        
    }
    #endregion

    // Use this for initialization
    void Start () {
        Initialize();
        checkAvailableChallenges();
        // init sets each challenge's key to its class name and loads it; doing this before
        // checkForNewChallenge makes the reroll's resets save under those keys.
        initializeChallenges();
        checkForNewChallenge();
        challengesEnabled = true;
    }

    public void OnChallangeWasFinished()
    {
    }


    #region noActive challenge
    // *
    //   * Update is called once per frame
    //   *
    void Update () {
        if (reset)
        {
            setRandomChallangeActive();
            reset = false;
        }
    }

    private void UpdateUI()
    {
    }
    #endregion

    #region challenge reroll specials
    /// <summary>
    /// checks wether the day changed and a new challenge will be activeted
    /// </summary>
    private void checkForNewChallenge()
    {
        string dayChecker = SecurePlayerPrefs.GetString(challengeKey, true);
        
        // Only short date strings are compared, so the time of day is ignored: a stored date from
        // yesterday triggers a reroll, while one from earlier today keeps the current challenge.
        if (dayChecker == timer.ToShortDateString())
        {
           
        } else
        {
            setRandomChallangeActive();
        }

        SecurePlayerPrefs.SetString(challengeKey, System.DateTime.Now.ToShortDateString(), true);
    }

    public void setRandomChallangeActive()
    {
        int c = __challenges.Length;
        // The integer overload excludes c, so with 4 challenges i is 0 to 3; at least one
        // challenge is needed.
        int i = UnityEngine.Random.Range(0, c);

        // Every challenge is reset and saved before the chosen one is activated, so exactly one
        // ends up active.
        foreach (challengeImplementation ch in __challenges)
        {
            ch.resetCallenge();
        }
        
        __challenges[i].setActive();
    }

    private void displayDay()
    {
        Debug.Log(timer.ToLongDateString() + " " + timer.ToLongTimeString());
    }

    #endregion

    #region helper

    private void checkAvailableChallenges()
    {
        __challenges = FindObjectsOfType<challengeImplementation>();
    }

    public void setChallengesEnabled (bool _enabled)
    {
        challengesEnabled = _enabled;
    }

    /// <summary>
    /// resets all challenge keys to have a serious counter
    /// </summary>
    private void setChallengeKeys()
    {
        int tmp =0;
        foreach (challengeImplementation c in __challenges)
        {
            c._cState.challengeKey = "ch" + tmp;
            tmp++;
        }
    }
    
    #endregion

    #region Saving data - keep them alive
    // Called when this object is destroyed
    void OnDestroy()
    {
        tellChallengesToSaveTheirState();
    }

    void tellChallengesToLoadTheirState()
    {
        foreach (challengeImplementation c in __challenges)
        {
            c.load();
        }
    }

    void tellChallengesToSaveTheirState()
    {
        foreach (challengeImplementation c in __challenges)
        {
            c.save();
        }
    }

    #endregion

    void initializeChallenges()
    {
        foreach (challengeImplementation c in __challenges)
        {
            c.init();
        }
    }
}
