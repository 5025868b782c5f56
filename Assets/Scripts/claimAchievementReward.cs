/*
 * When claim runs with both links set, it takes the achievement's reward, adds it to the saved
 * coin balance and the on-screen counter, then deactivates this object; with either link missing
 * nothing happens.
 */
using UnityEngine;

public class claimAchievementReward : MonoBehaviour {

    public ingameAchievement achievement;
    public MoneyCounter mc;

    
    public void claim()
    {
        int reward = 0;

        if (achievement != null && mc != null)
        {
            reward = achievement.collectReward();
           
            CoinBank.addCoins(reward);
            mc.addMoney(reward, true);    // display added money with bonus
            

            // hide achievement and the button
            this.gameObject.SetActive(false);
        }

    }

    
}
