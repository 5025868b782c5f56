/*
 * Keeps coin and score multipliers in static fields and persists them through SecurePlayerPrefs.
 * Each value is saved only when it exceeds the last loaded or saved value, which is kept in
 * loadedMultiplier and loadedScoreMultiplier.
 */
using UnityEngine;

public class StaticPlayerStats : MonoBehaviour {

    public static int coinMultiplier = 1;
    private static int loadedMultiplier = 1;

    public static float scoreMultiplier = 1f;
    private static float loadedScoreMultiplier = 1f;

    public float dispLoadedCoinMult;
    public float dispLoadedScoreMult;

    // Use this for initialization
    public void Start () {
        dispLoadedCoinMult = loadCoinMultiplier();
        dispLoadedScoreMult = loadScoreMultiplier();
    }

    public static int loadCoinMultiplier()
    {
        loadedMultiplier = SecurePlayerPrefs.GetInt("coinMultipl", true);
        coinMultiplier = loadedMultiplier;
        // A stored value below 1 is raised to 1 for use, but loadedMultiplier keeps the raw stored
        // value as the baseline for later saves.
        if (coinMultiplier < 1)
        {
            coinMultiplier = 1;
        }
        return coinMultiplier;
    }

    public static float loadScoreMultiplier()
    {
        loadedScoreMultiplier = SecurePlayerPrefs.GetFloat("scoreMultipl", true);
        scoreMultiplier = loadedScoreMultiplier;
        return scoreMultiplier;
    }

    // Update is called once per frame
    void Update () {
        dispLoadedScoreMult = scoreMultiplier;
        dispLoadedCoinMult = coinMultiplier;
    }

    //main function:
    public static int increaseCoinMultiplier(int multiplier)
    {
        // Factors of 1 or less change nothing; otherwise they compound, so 2 and then 3 gives 6.
        if (multiplier > 1)
        {
            coinMultiplier = coinMultiplier * multiplier;

            if (coinMultiplier > loadedMultiplier)
            {
                SecurePlayerPrefs.SetInt("coinMultipl", coinMultiplier, true);
                loadedMultiplier = coinMultiplier;
            }
        }
        return coinMultiplier;
    }

    public static float setScoreMultiplier(float multiplier)
    {
        {
            scoreMultiplier = multiplier;

            // A lower score multiplier is still used in memory but is not saved, so the stored
            // value only grows.
            if (scoreMultiplier > loadedScoreMultiplier)
            {
                SecurePlayerPrefs.SetFloat("scoreMultipl", scoreMultiplier, true);
                loadedScoreMultiplier = scoreMultiplier;
            }
        }
        return scoreMultiplier;
    }
}
