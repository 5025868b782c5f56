/*
 * Runs the coin-paid character lottery UI. startLotterie withdraws the cost, starts the
 * PlayerSelector spin and locks other controls; massSwipe later reports the outcome through
 * setUnlockSuccess and setLotterieDone. A failed draw may hand over to RandomAbilityLotterie, and
 * Update waits until its active flag clears before enableNextLotterie restores the controls. A
 * coroutine refreshes the coin text and start button every 0.2 s, and lotterieRunning keeps the
 * button off in between.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class lotterieManager : MonoBehaviour {

    public int lotterieCosts = 100;
    public Button startLotterieButton;
    public Text coinValue;
    private int actCoins;
    /// <summary>
    /// Inspector toggle handled in Update. It adds 1500 coins once, then switches itself off.
    /// </summary>
    public bool cheatCoins = false;

    public PlayerSelector ps;

    public Button[] ButtonsToDeaktWhileLotterie;
    public GameObject[] objectsToDeaktWhileLotterie;
    public Animator buttonAnim;

    public ParticleSystem fxOnUnlock;
    public AudioClip soundOnUnlock;
    public ParticleSystem fxOnFail;
    public AudioClip soundOnFail;

    public string unlockedString = "unlocked";
    public string lockedString = "locked";

    public GameObject failCanvas;
    public float timeToShowFail = 3f;

    /// <summary>
    /// When set, spins run even if the withdrawal fails, and each finished spin starts the next
    /// one.
    /// </summary>
    public bool __testLotterieLoop;

    public xpLevelAbilityButtonManager buttonManager;
    // Keeps the start button off from a spin's start until the next lottery is enabled.
    private bool lotterieRunning;

    // Use this for initialization
    void Start () {
        actCoins = CoinBank.getCoins();
        actualizeUI();
        StartCoroutine(cyclicUI());
	}

    IEnumerator cyclicUI ()
    {
        while (true)
        {
            actualizeUI();
            yield return new WaitForSeconds(0.2f);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (cheatCoins)
        {
            cheatCoins = false;
            actCoins = CoinBank.addCoins(1500);
            actualizeUI();
        }
        if (__MassSwipeLotterieDone)
        {
            if (RandomAbilityLotterie.instance == null)
            {
                enableNextLotterie();
                __MassSwipeLotterieDone = false;
            }
            else
            {
                if (RandomAbilityLotterie.instance.__abilityRandomActive == false)
                {
                    enableNextLotterie();
                    __MassSwipeLotterieDone = false;
                }
            }
        }

    }

    public void CheatCoins()
    {
        cheatCoins = true;
    }
    
    public void startLotterie()
    {
        // withdrawCoins is evaluated first, so coins are still taken in test mode whenever they
        // can be afforded.
        if (CoinBank.withdrawCoins(lotterieCosts) || __testLotterieLoop)
        {
            lotterieRunning = true;
            ps.startLotterie();
            actCoins = CoinBank.getCoinsNoEncryption();
            actualizeUI();
            startLotterieButton.interactable = false;
            setButtonStateWhileLotterie(false);
            setButtonAnimator(false);
            if (buttonManager != null)
            {
                buttonManager.enableInfo(false);
            }
        }
    }

    /// <summary>
    /// Used when a spin stops on a target that cannot be unlocked. It spins again at no cost and
    /// leaves the ability info as it is.
    /// </summary>
    public void startFreeLotterie()
    {
        lotterieRunning = true;
        ps.startLotterie();
        actCoins = CoinBank.getCoinsNoEncryption();
        actualizeUI();
        startLotterieButton.interactable = false;
        setButtonStateWhileLotterie(false);
        setButtonAnimator(false);
    }

    void actualizeUI()
    {
        // This decision uses actCoins from before the refresh at the end of this method. The newly
        // read count is only used on the next call, at most 0.2 s later.
        if (actCoins >= lotterieCosts && !lotterieRunning)
        {
            startLotterieButton.interactable = true;
            setButtonAnimator(true);
        }
        else
        {
            startLotterieButton.interactable = false;
            setButtonAnimator(false);
        }
        actCoins = CoinBank.getCoinsNoEncryption();
        coinValue.text = actCoins.ToString();
    }

    private void setButtonStateWhileLotterie(bool state)
    {
        // enableNextLotterie restores these same lists by passing true.
        if (ButtonsToDeaktWhileLotterie != null && ButtonsToDeaktWhileLotterie.Length > 0)
        {
            foreach (Button b in ButtonsToDeaktWhileLotterie)
            {
                b.interactable = state;
            }
        }
        if (objectsToDeaktWhileLotterie != null && objectsToDeaktWhileLotterie.Length > 0)
        {
            foreach (GameObject b in objectsToDeaktWhileLotterie)
            {
                b.SetActive(state);
            }
        }
    }

    private IEnumerator delayedRemoveFailstring ()
    {
        yield return new WaitForSeconds(timeToShowFail);
        if (failCanvas != null)
        {
            failCanvas.SetActive(false);
        }
    }


    public void setUnlockSuccess(bool success)
    {        
        // Success plays the effects right away. A failure with both RandomAbilityLotterie and
        // buttonManager present defers the effects to an ability draw.
        if (success)
        {
            playUnlockSuccess(true);
        }
        else
        {
            // This is where the random manager should run
            if (RandomAbilityLotterie.instance == null || buttonManager == null)
            {
                Debug.LogWarning("'__buttonManager' or 'RandomAbilityLotterie.instance' missing, running old Random ");
                playUnlockSuccess(false);
                return;
            }
            else
            {
                // Set before the coroutine starts, so Update sees the draw as active when
                // setLotterieDone arrives and keeps the controls locked until the draw ends.
                RandomAbilityLotterie.instance.__abilityRandomActive = true;
                StartCoroutine(asynchronAbilitRandom());
            }            
        }
    }


    public void playUnlockSuccess(bool success)
    {
        if (success)
        {
            if (fxOnUnlock != null)
                fxOnUnlock.Play();
            if (soundOnUnlock != null)
            {
                AudioSource.PlayClipAtPoint(soundOnUnlock, Camera.main.transform.position);
            }
        }
        else
        {
            if (fxOnFail != null)
                fxOnFail.Play();
            if (soundOnFail != null)
            {
                AudioSource.PlayClipAtPoint(soundOnFail, Camera.main.transform.position);
            }
            // The fail path counts the failure in PlayerPrefs and shows failCanvas for
            // timeToShowFail seconds.
            incrementFailCounter();
            if (failCanvas != null)
            {
                failCanvas.SetActive(true);
                StartCoroutine(delayedRemoveFailstring());
            }
        }
    }
    
    private IEnumerator asynchronAbilitRandom()
    {
        buttonManager.enableInfo(true);
        yield return new WaitForSeconds(0.5f);
        RandomAbilityLotterie.instance.runRadomAbilityEnable();

        // Wait until the random ability selection has finished
        while (RandomAbilityLotterie.instance.__abilityRandomActive)
        {
            yield return null;
        }
        // The final effects follow the ability draw's result, not the failed unlock.
        playUnlockSuccess(buttonManager.__randomAbilityUnlockSuccessfull);

    }


    
    /// <summary>
    /// Hides a fail message early when the selection moves to another target.
    /// </summary>
    public void changedTarget()
    {
        if (failCanvas != null)
        {
            failCanvas.SetActive(false);
        }
    }

    void setButtonAnimator(bool interactable)
    {
        if (buttonAnim != null)
        {
            if (interactable)
            {
                buttonAnim.SetTrigger(unlockedString);
            }
            else
            {
                buttonAnim.SetTrigger(lockedString);
            }
        }
    }

    private bool __MassSwipeLotterieDone;

    public void setLotterieDone ()
    {
        // Only flags completion. Update re-enables the lottery once any ability draw has finished.
        __MassSwipeLotterieDone = true;
    }

    void enableNextLotterie()
    {
        lotterieRunning = false;
        actualizeUI();
        setButtonStateWhileLotterie(true);
        if (__testLotterieLoop)
        {
            startLotterie();
        }
        
    }

    public void incrementFailCounter()
    {        
        // GetInt returns 0 for a missing key, so the first failure stores 1.
        int fails = PlayerPrefs.GetInt("failcnt");
        fails++;
        PlayerPrefs.SetInt("failcnt", fails);
    }

}
