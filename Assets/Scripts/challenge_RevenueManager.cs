/*
 * Holds the coin reward for the current challenge and shows it at game over. A challenge registers
 * through setChallengeActive or setChallengeFinished, and setAchievement_RevenueValue sets the
 * amount. delayedClaimTimedReward pays out after TimeToGiveReward seconds and marks the stored
 * challenge as rewarded. OnGameover shows the reward when the challenge is finished, or the
 * progress value when it is only active.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class challenge_RevenueManager : MonoBehaviour
{
    public static challenge_RevenueManager instance;

    public Text Achievement_Text;
    public Text Achievement_Value;
    public Text Achievement_RevenueValue;

    public int __achievmentRevenue = 0;
    public bool __challengeFinished = false;
    public bool __challengeActive = false;

    public GameObject GameoverPanel;
    public GameObject Achievement_RevenueValue_GO;

    private challengeImplementation ci;

    public float TimeToGiveReward = 1.0f;

    void Awake()
    {
        instance = this;
    }

    public void setAchievement_Text(string text)
    {
        if (Achievement_Text != null) { Achievement_Text.text = text; }
    }

    public void setAchievement_Value(string text)
    {
        if (Achievement_Value != null) { Achievement_Value.text = text; }
    }

    public void setAchievement_RevenueValue(int coins)
    {
        if (Achievement_RevenueValue != null) { Achievement_RevenueValue.text = coins.ToString(); }
        // The stored amount changes even when no text field is linked, so the payout does not
        // depend on the UI.
        __achievmentRevenue = coins;
    }

    /// <summary>
    /// ci must already be set by setChallengeActive or setChallengeFinished, because its state is
    /// written here. The coins go to MoneyCounter when one exists, and always to CoinBank.
    /// </summary>
    void claimReward()
    {
        Debug.Log("Give challenge revenue: "+ __achievmentRevenue.ToString());
        MoneyCounter mc = MoneyCounter.instance;
        if (mc != null)
        {
            mc.addMoney(__achievmentRevenue, true);
        }
        CoinBank.addCoins(__achievmentRevenue);
        ci._cState.rewardExecuted = true;
    }

    public void delayedClaimTimedReward()
    {
        StartCoroutine(delayedClaim());
    }

    IEnumerator delayedClaim()
    {
        yield return new WaitForSeconds(TimeToGiveReward);
        claimReward();
    }

    /// <summary>
    /// Both registration methods share the ci field; in OnGameover the finished state takes
    /// priority over the active one.
    /// </summary>
    public void setChallengeFinished(challengeImplementation _ci)
    {
        __challengeFinished = true;
        ci = _ci;
    }

    public void setChallengeActive(challengeImplementation _ci)
    {
        ci = _ci;
        __challengeActive = true;
    }

    /// <summary>
    /// If neither flag is set, the panel is left unchanged.
    /// </summary>
    public void OnGameover()
    {
        if (__challengeFinished)
        {
            Achievement_RevenueValue_GO.SetActive(true);
            GameoverPanel.SetActive(true);
            Achievement_Value.gameObject.SetActive(false);
            Achievement_RevenueValue.gameObject.SetActive(true);
        }
        else if (__challengeActive)
        {
            Achievement_RevenueValue_GO.SetActive(false);
            GameoverPanel.SetActive(true);
            Achievement_Value.gameObject.SetActive(true);
            Achievement_RevenueValue.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        instance = null;
    }
}
