/*
 * Base component for one challenge whose progress survives restarts. ChallengeTimer drives it:
 * init names the save keys after the runtime class, finds the timer on the same GameObject and
 * loads state. resetCallenge and setActive run on each daily reroll, and save runs on destroy.
 * Game code calls increase to add to the counter, then calculatePercentage to turn it into a 0 to
 * 1 fraction, complete the challenge and fire the reward. Only the active, unfinished challenge
 * takes progress, and only while the timer's challengesEnabled is true. Changes are mirrored to
 * the slider, the texts and challenge_RevenueManager.instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class challengeImplementation : MonoBehaviour {


    [System.Serializable]
    public class challengeState
    {
        /// <summary>
        /// A reroll leaves exactly one challenge with this set; most UI, animation and
        /// revenue-manager steps branch on it.
        /// </summary>
        public bool active = false;

        /// <summary>
        /// Unity does not serialize properties, so this is set in init, and __numberReached is kept
        /// only through save and load.
        /// </summary>
        public ChallengeTimer challengeTimer { get; set; }
        /// <summary>
        /// The fraction numberReached / numberToReach, clamped to 1 once reached.
        /// </summary>
        public float completionStatus = 0f;
        public bool isCompleted = false;
        public float __numberReached { get; set; }   // E.g. 12345 killed zombies (number counts up the challenge makeing)
        /// <summary>
        /// This is the divisor in calculatePercentage. At 0, any positive progress gives Infinity
        /// and completes at once, while 0/0 gives NaN and never completes.
        /// </summary>
        public float numberToReach = 0f;             // E.g. 150000 killed zombies
        /// <summary>
        /// Persisted guard that keeps the reward from firing twice; challengeTargetReached sets it
        /// only in automatic mode, so in manualRewardMode this code leaves it false.
        /// </summary>
        public bool rewardExecuted = false;          // needed to check for achievemnts

        public bool manualRewardMode = true;
        /// <summary>
        /// Replaced in init by the runtime class name, so this Inspector value is not used for
        /// saving, and two instances of one class share the same keys.
        /// </summary>
        public string challengeKey = "PleaseEnterUniqueNumberHere.";
        public challengeAnimator Anim;       // animator script that takes all needed info
        public challengeSounds Sounds;

        public Text challengeCanvasText;                // for completion status in percent
        
        /// <summary>
        /// Passed to the revenue manager's display.
        /// </summary>
        public int rewardValue;           // choose a valid (int) core value for rewarding player afer finishing challenge
        public ParticleSystem challengeCompleteParticleSystem;
    }

    public challengeState _cState;

    

    [System.Serializable]
    public class challengeProgressDisplay
    {
        public UnityEngine.UI.Text translatedBaseText;     // the pre given text that will get rearranged with the current values
        public UnityEngine.UI.Text challengeNameText;      // the current text
        public UnityEngine.UI.Text challengeProgressValue; // the current values
    }
    public challengeProgressDisplay _challengeProgressTexts;

    [System.Serializable]
    public class challengeAnimator
    {
        public Animator challengesAnimator;  // animation trigger system
        public float timeTillStartTrigger = 2f;
        public bool sendUpdate = false;         // send update animation trigger each round in activated challenge

        public string startTrigger = "start";
        public string updateTrigger = "update";
        public string finishedBool = "finished"; // bool value for animation status
    }
    

    [System.Serializable]
    public class challengeSounds
    {
        public AudioClip challengeUpdateSound;
        public AudioClip challengeFinishedSound;
        public Transform soundPosition;                 // the position where the sound will be played
    }

    /// <summary>
    /// rewardCallback runs when manualRewardMode is false and manualRewardCallback when it is true;
    /// both are handed in by calculatePercentage and not persisted.
    /// </summary>
    public delegate void reward();
    protected reward rewardCallback;

    public delegate void manualReward();
    protected manualReward manualRewardCallback;


    // Change state
    public void resetCallenge()
    {
        // Clears every progress field, hides the text through actualizeUI and saves at once, so
        // the cleared state is stored even before OnDestroy.
        _cState.active = false;
        _cState.isCompleted = false;
        _cState.completionStatus = 0;
        _cState.__numberReached = 0;
        _cState.rewardExecuted = false;
        actualizeUI();
        save();
    }

    public void setActive()
    {
        // Set first because showInitialUI, actualizeUI and setRevenueManagerActive all branch on
        // it.
        _cState.active = true;
        if (_cState.challengeCanvasText != null) { _cState.challengeCanvasText.enabled = true; }
        
        if (_cState.Anim.challengesAnimator != null && _cState.Anim.sendUpdate)
        {
            _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.updateTrigger);
        }
        showInitialUI();
        actualizeUI();
        this.setRevenueManagerActive();
    }

   
    /// <summary>
    /// initiate script when loaded in game
    /// </summary>
    public void init()
    {
        _cState.challengeKey = this.GetType().Name;
        // GetComponent looks only on this GameObject. Without a ChallengeTimer there, increase and
        // calculatePercentage ignore progress, and an active challenge lacks the timer actualizeUI
        // uses.
        _cState.challengeTimer = this.gameObject.GetComponent<ChallengeTimer>();
        load();
        actualizeUI();
        

        // restore finished challenges
        if (_cState.active && _cState.isCompleted && !_cState.rewardExecuted)
        {
            // Active and completed but not rewarded means the reward did not run automatically, as
            // in manualRewardMode; the challenge is registered as finished again.
            setRevenueMangerFinished();
        }
        
        // restore activated animation
        if (_cState.Anim.challengesAnimator != null && _cState.active && !_cState.isCompleted && !_cState.rewardExecuted)
        {
            // Replays the start trigger for an active challenge still in progress so its animation
            // resumes.
            setRevenueManagerActive();
            _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.startTrigger);
        }
    }


    #region progress challenge completion status
    
    public void challengeTargetReached()
    {
        // Once rewardExecuted is set, later calls only refresh the UI.
        if (!_cState.rewardExecuted)
        {
            if (rewardCallback != null && !_cState.manualRewardMode)
            {
                rewardCallback();
                // Set before setRevenueMangerFinished below, whose guard then fails, so
                // automatically rewarded challenges are not reported as finished to the revenue
                // manager.
                _cState.rewardExecuted = true;
            }

            if (manualRewardCallback != null && _cState.manualRewardMode)
            {
                manualRewardCallback();
            }

            // Falls back to the main camera's position when no sound position is set, and stores
            // that fallback for later calls.
            if (_cState.Sounds.soundPosition == null)
            {
                _cState.Sounds.soundPosition = Camera.main.gameObject.transform;
            }

            if (_cState.Sounds.challengeFinishedSound != null)
            {
                AudioSource.PlayClipAtPoint(_cState.Sounds.challengeFinishedSound, _cState.Sounds.soundPosition.position);
            }
            this.setRevenueMangerFinished();
        }
        this.actualizeUI();
    }

    #endregion

    #region keep data alive over level change

    public void save()
    {
        // Booleans are stored as 1 or 0 under the key plus _active, _completed and _rew; floats go
        // under _completion and _reached.
        if (_cState.active == true) {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_active", 1, true);
        } else {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_active", 0, true);
        }

        SecurePlayerPrefs.SetFloat(_cState.challengeKey + "_completion", _cState.completionStatus, true);
        
        if (_cState.isCompleted == true) {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_completed", 1, true);
        } else {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_completed", 0, true);
        }

        SecurePlayerPrefs.SetFloat(_cState.challengeKey + "_reached", _cState.__numberReached, true);
        
        if(_cState.rewardExecuted == true) {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_rew", 1, true);
        } else {
            SecurePlayerPrefs.SetInt(_cState.challengeKey + "_rew", 0, true);
        }
        actualizeUI();
    }

    /// <summary>
    /// loads the last state of the challenge (called from challenge timer at app start)
    /// </summary>
    public void load()
    {
        
        // Any nonzero stored int reads as true.
        if (SecurePlayerPrefs.GetInt(_cState.challengeKey + "_active", true) != 0)
        {
            _cState.active = true;

        } else
        {
            _cState.active = false;
        }

        _cState.completionStatus = SecurePlayerPrefs.GetFloat(_cState.challengeKey + "_completion", true);

        if (SecurePlayerPrefs.GetInt(_cState.challengeKey + "_completed", true) != 0)
        {
            _cState.isCompleted = true;
        } else
        {
            _cState.isCompleted = false;
        }

        _cState.__numberReached = SecurePlayerPrefs.GetFloat(_cState.challengeKey + "_reached", true);

        if (SecurePlayerPrefs.GetInt(_cState.challengeKey + "_rew", true) != 0)
        {
            _cState.rewardExecuted = true;
        }
        else
        {
            _cState.rewardExecuted = false;
        }

        // An active, unfinished challenge fires the literal "enable" trigger, not one of the
        // configurable Anim names, and rebuilds its header text.
        if (_cState.active && _cState.completionStatus < 1f)
        {
            if (_cState.Anim.challengesAnimator != null)
            {
                _cState.Anim.challengesAnimator.SetTrigger("enable");
            }
            this.showInitialUI();
        }
    }

#endregion


    // call this from inside the game
    public void increase(float value)
    {
        
        // This only adds to the counter; completionStatus, the UI and completion change only when
        // calculatePercentage runs afterwards. Example: 140 plus 10 with numberToReach 150 keeps
        // the old fraction until then.
        if (_cState.active && !_cState.isCompleted)
        {
            if(_cState.challengeTimer != null && _cState.challengeTimer.challengesEnabled && _cState.active && !_cState.isCompleted)
            {
                _cState.__numberReached = _cState.__numberReached + value;
                    
            }
        }
        // Called even when nothing was added; its own guard skips inactive or rewarded challenges.
        this.setRevenueManagerActive();

    }

    #region helper

    private void actualizeUI()
    {
        if (_cState.active)
        {
            // For an active challenge this needs challengeTimer from init and an assigned
            // challengeProgressValue.
            _cState.challengeTimer.setPercentageBar(_cState.completionStatus);
            if (_cState.challengeCanvasText != null)
            {
                _cState.challengeCanvasText.enabled = true;
            }
            // Counts are rounded for display, so 12.6 of 150 shows as 13/150.
            _challengeProgressTexts.challengeProgressValue.text = Mathf.RoundToInt(_cState.__numberReached).ToString() + "/" + Mathf.RoundToInt(_cState.numberToReach).ToString();
            this.updateRevenueManager();
        } else
        {
            if (_cState.challengeCanvasText != null)
            {
                _cState.challengeCanvasText.enabled = false;
            }
        }
    }

    
    private void showInitialUI()
    {
        if (_cState.active)
        {
            Debug.Log("prepare Initial UI");
            if (_challengeProgressTexts.translatedBaseText != null && _challengeProgressTexts.challengeNameText != null)
            {
                _challengeProgressTexts.challengeNameText.text = _challengeProgressTexts.translatedBaseText.text;
            }
            this.updateRevenueManager();
            if (_cState.Anim.challengesAnimator != null)
            {
                _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.startTrigger);
            }
            
        }
    }

    #endregion

    #region update localized header text display

    void Update()
    {
        // Repeated every frame so later changes to translatedBaseText reach both the name text and
        // the revenue manager.
        updateChallengeTextUI();
    }

    private void updateChallengeTextUI()
    {
        if (_cState.active)
        {
            if (_challengeProgressTexts.translatedBaseText != null && _challengeProgressTexts.challengeNameText != null)
            {
                _challengeProgressTexts.challengeNameText.text = _challengeProgressTexts.translatedBaseText.text;
            }

            if (challenge_RevenueManager.instance != null && _cState.active && _challengeProgressTexts.translatedBaseText != null)
            {
                challenge_RevenueManager.instance.setAchievement_Text(_challengeProgressTexts.translatedBaseText.text);
            }
        }
    }

    #endregion
    
    /// <summary>
    /// update the display inside the revenue manager
    /// </summary>
    private void updateRevenueManager()
    {
        
        // Writes header, reached/target and reward only for the active challenge; an inactive one
        // with a present manager does nothing, and only a missing manager is logged.
        if (challenge_RevenueManager.instance != null && _cState.active)
        {
            
            if (_challengeProgressTexts.translatedBaseText != null)
                challenge_RevenueManager.instance.setAchievement_Text(_challengeProgressTexts.translatedBaseText.text);
            challenge_RevenueManager.instance.setAchievement_Value(Mathf.RoundToInt(_cState.__numberReached).ToString() + "/" + Mathf.RoundToInt(_cState.numberToReach).ToString());
            challenge_RevenueManager.instance.setAchievement_RevenueValue(_cState.rewardValue);
        }
        else if (challenge_RevenueManager.instance == null)
        {
            Debug.LogError("Missing Revenue Manager");
        }
        
    }

    private void setRevenueManagerActive()
    {
        // The rewardExecuted check keeps rewarded challenges from being registered again.
        if (challenge_RevenueManager.instance != null && _cState.active && !_cState.rewardExecuted)
        {
            challenge_RevenueManager.instance.setChallengeActive(this);
        }
    }

    private void setRevenueMangerFinished()
    {
        if (challenge_RevenueManager.instance != null && _cState.active && !_cState.rewardExecuted)
        {
            challenge_RevenueManager.instance.setChallengeFinished(this);
        }
    }

    /// <summary>
    /// calculate the progress of the challenge
    /// </summary>
    /// <param name="_rewardCallback">function to call when the challenge is completed (not needed when manualRewardMode == true)</param>
    /// <param name="_manualRewardCallback">reward player manually after receiving the callback of the successfully completed challenge</param>

    public void calculatePercentage(reward _rewardCallback, manualReward _manualRewardCallback = null)
    {

        // The whole update is skipped once completed, so completion callbacks, sounds and
        // animations happen on a single call.
        if (_cState.challengeTimer != null && _cState.challengeTimer.challengesEnabled && _cState.active && !_cState.isCompleted)
        {
            // Callbacks are replaced on every call, so those from the latest call are used when
            // the goal is reached.
            this.rewardCallback = _rewardCallback;  // set the callback (function to call in case the player reached the goal)
            this.manualRewardCallback = _manualRewardCallback;
            // Example: 75 of 150 gives 0.5 and an optional update trigger; 160 of 150 gives about
            // 1.07, clamped to 1, which completes the challenge.
            _cState.completionStatus = _cState.__numberReached / _cState.numberToReach;
            if (_cState.completionStatus >= 1f)                         // check for reached goal
            {
                _cState.completionStatus = 1f;
                if (!_cState.isCompleted) {
                    if (_cState.Anim.challengesAnimator != null) {
                        _cState.Anim.challengesAnimator.SetBool(_cState.Anim.finishedBool, true);
                    }
                }
               
                _cState.isCompleted = true;
                if (!_cState.rewardExecuted)
                {
                    challengeTargetReached();                       // give reward
                }
                if (_cState.challengeCompleteParticleSystem != null)
                {
                    _cState.challengeCompleteParticleSystem.Play();
                }
            }
            else {
                if (_cState.Anim.challengesAnimator != null && _cState.Anim.sendUpdate)
                {
                    _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.updateTrigger);
                }
            }
            
            // The update sound plays on every accepted call, including the completing one, which
            // can also play the finished sound.
            if (_cState.Sounds.soundPosition == null) {
                _cState.Sounds.soundPosition = Camera.main.gameObject.transform;
            }

            if (_cState.Sounds.challengeUpdateSound != null) { 
                AudioSource.PlayClipAtPoint(_cState.Sounds.challengeUpdateSound, _cState.Sounds.soundPosition.position);
            }

            _cState.challengeTimer.setPercentageBar(_cState.completionStatus);     // update visuals
            this.actualizeUI();                     // updates everything
        }
    }

}
