/*
 * Keeps the coin balance in a static field backed by the "coins" key in SecurePlayerPrefs.
 * getCoins, addCoins and withdrawCoins reread the stored value first. The NoEncryption variants
 * touch only the cached field, so their changes persist only through saveCoins and are lost if
 * another method rereads first. Example: stored 100, addCoinsNoEncryption(20) gives 120, then
 * addCoins(5) gives 105.
 */
using UnityEngine;

public class CoinBank : MonoBehaviour {

    private static int coins;

    private void Awake()
    {
        coins = SecurePlayerPrefs.GetInt("coins", true);
    }

    public static int getCoins()
    {
        coins = SecurePlayerPrefs.GetInt("coins", true);
        return coins;
    }

    public static int getCoinsNoEncryption()
    {
        return coins;
    }

    public static int addCoins(int coinsToAdd)
    {
        
        coins = SecurePlayerPrefs.GetInt("coins", true);
        coins = coins + coinsToAdd;
        SecurePlayerPrefs.SetInt("coins", coins, true);
        return coins;
    }

    public static int addCoinsNoEncryption(int coinsToAdd)
    {
        coins = coins + coinsToAdd;
        return coins;
    }

    public static bool withdrawCoins(int coinsToWithdraw)
    {
        coins = SecurePlayerPrefs.GetInt("coins", true);
        // An equal amount is allowed and leaves 0; a larger one returns false without writing.
        if (coinsToWithdraw > coins)
        {
            return false;
        }
        coins = coins - coinsToWithdraw;
        SecurePlayerPrefs.SetInt("coins", coins, true);
        return true;
    }

    public static void saveCoins()
    {
        SecurePlayerPrefs.SetInt("coins", coins, true);
    }
}
