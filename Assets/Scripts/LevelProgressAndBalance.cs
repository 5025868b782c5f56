/*
 * Tracks three per-level stars (collectible found, a combined score threshold, required snake
 * characters unlocked), stores them under keys built from the scene name, and turns the star count
 * into gameplay boosts. Awake loads the saved state into static fields, checks the snake star and
 * refreshes the star symbols; three frames later it applies the rewards to the spawners and
 * scoreCounter. Other scripts report through the static methods ReportScore, setCollectibleStar
 * and OnGameover, which reach the scene object through the static instance and save at once. The
 * ___ fields only mirror the statics for the Inspector. OnDestroy saves, then clears the statics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class LevelProgressAndBalance : MonoBehaviour {

    // Static values
    private static string levelkey = "nv";
    /// <summary>
    /// The score star is granted once the stored overall score plus the current run's score reaches
    /// this value.
    /// </summary>
    private static int static_Limit_Overallscore = 50000;

    public static float coinIntervallFactor = 0.66f; // multiplicative change (factor=0.66 means 33% shorter)
    public static float maxFoodIncreaseFactor = 1.5f; // multiplicative change (factor=1.5 means 50% more)
    public static float scoreIncreaseFactor = 1.1f; // multiplicative change (factor=1.1 means 10% higher)

    public enum difficulty { Easy = 0, Medium = 1, Hard = 2 };


    // Designer Settings
    public difficulty mapDifficulty;
    /// <summary>
    /// Character ids that must all appear in the stored unlocked-players string for the snake star
    /// to be granted. Matching is a substring test.
    /// </summary>
    public string[] snakeIdsForStar;
    public GameObject starsymbol_Collectible;
    public GameObject starsymbol_OverallScore;
    public GameObject starsymbol_Snakes;
    public GameObject newStarPanel;
    public CoinAndStuffSpawner CoinSpawner;
    public GoodiesSpawner FoodSpawner;
    public GameObject Bonus1_Panel;
    public GameObject Bonus2_Panel;
    public GameObject Bonus3_Panel;
    public GameObject infoText_Characters;
    public GameObject infoText_OverallScore;
    public GameObject infoText_Collectible;
    public GameObject StarBonus1;
    public GameObject StarBonus2;
    public GameObject StarBonus3;
    public Text ActualStarCnt;




    /// <summary>
    /// Extra score fraction for the level difficulty (0, 0.1 or 0.2), handed to scoreCounter after
    /// the reward delay.
    /// </summary>
    public static float scoreBonus;
    public static difficulty mapDiff; // compatibility for high scores.

    public float ___DifficultyScoreBonus;

    public string JustInfos = "V xxx V";
    public bool ___Star_Collectible;   // found a gold thing and got achievement. Tries to find out if the player found a valuable
    private static bool static_Star_Collectible;
    public bool ___Star_OverallScore;  // could be given by score in one play or the overall score over multiple plays.
    private static bool static_Star_OverallScore;
    public bool ___Star_Snakes;        // unlocked given number of snake-charaters.
    private static bool static_Star_Snakes;

    public static bool static_newStarUnlock;
    public bool ___newStarUnlock;  // got at least one false achievement -> new could be unlocked.

    /// <summary>
    /// Recomputed from the three star flags by countStars, so the count loaded from storage is
    /// overwritten there.
    /// </summary>
    private static int static_numberOfStars;
    public int ___numberOfStars;

    public string ___LevelName = "unknown";
    public string ___SnakesProgress = "-/-";

    /// <summary>
    /// Counts the info texts shown in this scene. Each star check requires zero, so only the first
    /// star earned while the scene runs shows its info text.
    /// </summary>
    private int numberOfActivatetPanels;
    public int ___Overallscore;
    /// <summary>
    /// Total of earlier runs as loaded from storage. The running score is kept apart in
    /// static_ActScore and only added to this when saving or displaying.
    /// </summary>
    private static int static_Overallscore;
    public int ___ActScore;
    private static int static_ActScore;

    public static bool instanceValid;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. While it is null, the static methods skip every
    /// update to the scene object.
    /// </summary>
    private static LevelProgressAndBalance instance;

    /// <summary>
    /// Inspector toggle read in Update. Setting it wipes this level's stored progress once, and
    /// then it switches itself back off.
    /// </summary>
    public bool ___deleteEntries;



    /// <summary>
    /// Setup maps difficulty to the score bonus
    /// </summary>
    private void setScoreBonusByDifficulty()
    {
        // Unknown enum values leave the bonus at zero. Example: Hard gives 0.2.
        scoreBonus = 0f;
        if (mapDiff == difficulty.Easy)
        {
            scoreBonus = 0.0f;
        }
        else if (mapDiff == difficulty.Medium)
        {
            scoreBonus = 0.1f;
        }
        else if (mapDiff == difficulty.Hard)
        {
            scoreBonus = 0.2f;
        }
    }


    // Use this for initialization
    void Awake () {
        numberOfActivatetPanels = 0;
        instance = this;
        instanceValid = true;
        mapDiff = mapDifficulty;
        setScoreBonusByDifficulty();
        ___DifficultyScoreBonus = scoreBonus;

        ___LevelName = SceneManager.GetActiveScene().name;

        levelkey = "LevelProgress_" + ___LevelName;

        // Order matters here: the difficulty and level key must be set before loading, and the
        // flags must be loaded before testForSnakeStar and countStars read them.
        loadLevelbasedValues(levelkey);
        testForSnakeStar();
        countStars();
        updateDesignerView();
        enableStarObjects();

        // Rewards are applied later from a coroutine so that the spawners and scoreCounter have
        // set their own values first.
        StartCoroutine(delayedStarRewards());        
    }

    public static float getMapScoreBonus()
    {
        return scoreBonus;
    }

    /// <param name="levelName"></param>
    /// <param name="encrypted">If true, SecurePlayerPrefs are used</param>
    public static int getStarCount(string levelName, bool encrypted = true)
    {
        // The encrypted "_stars" key and the plain "_s" key are both written with the same count
        // by saveLevelbasedValues, so after a save either path returns the same number.
        if (encrypted)
        {
            string key = "LevelProgress_" + levelName + "_stars";
            return SecurePlayerPrefs.GetInt(key, true);
        }
        else
        {
            string key = "LevelProgress_" + levelName + "_s";
            return PlayerPrefs.GetInt(key);
        }
    }

    /// <summary>
    /// sets updated values for levelwise progress
    /// </summary>
    public static void OnGameover()
    {
        // Saves first so the stored total includes this run. It then shows the new-star panel if
        // any star was earned during this scene, and marks the reward for the current star count.
        if (instance != null)
        {
            updateDesignerView();
            saveLevelbasedValues(levelkey);
            if (static_newStarUnlock && instance.newStarPanel != null)
            {
                instance.newStarPanel.SetActive(true);
            }
            instance.showStarRewards(countStars());
        }
        else
        {
            Debug.LogWarning("Could not save levelbased progress, no valid 'LevelProgressAndBalance' instance");
        }
    }

    /// <summary>
    /// Is periodically called by levelscoremanager, set the score aktu√∂ly reached
    /// </summary>
    /// <param name="score"></param>
    public static void ReportScore(int score)
    {
        // Only the latest run score is kept and the total is derived from it, so reporting a lower
        // value also lowers the shown total.
        static_ActScore = score;
        testForScoreStars();
        updateDesignerView();
    }

    public static void setCollectibleStar()
    {
        // Acts only on the first call. Later calls neither save nor set the new-star flag again.
        if (!static_Star_Collectible)
        {
            static_Star_Collectible = true;
            static_newStarUnlock = true;
            if (instance != null)
            {
                if (instance.infoText_Collectible != null && instance.numberOfActivatetPanels == 0)
                {
                    instance.infoText_Collectible.SetActive(true);
                    instance.numberOfActivatetPanels++;
                }
            }
            updateDesignerView();
            saveLevelbasedValues(levelkey);
        }
    }


    private void testForSnakeStar()
    {
        int cnt = 0;
        // Skipped when the star is already held or no ids are configured, which leaves
        // ___SnakesProgress at its default.
        if (!static_Star_Snakes && snakeIdsForStar != null && snakeIdsForStar.Length > 0)
        {
            string playinfo = SecurePlayerPrefs.GetString("unlockedPlayers", true);
            bool ok = true;
            foreach (string s in snakeIdsForStar)
            {
                if (playinfo.Contains (s))
                {
                    cnt++;
                }
                else
                {
                    // Counting continues after a miss, so the progress text still reports how many
                    // ids are present.
                    ok = false;
                }
            }
            if (ok)
            {
                static_Star_Snakes = true;
                static_newStarUnlock = true;
                if (instance != null)
                {
                    if (instance.infoText_Characters != null && instance.numberOfActivatetPanels == 0)
                    {
                        instance.infoText_Characters.SetActive(true);
                        instance.numberOfActivatetPanels++;
                    }
                }

                saveLevelbasedValues(levelkey);
                updateDesignerView();
            }

            // Example: 2 of 3 ids found gives "2|3" and no star.
            ___SnakesProgress = cnt.ToString() + "|" + snakeIdsForStar.Length.ToString();

        }

    }


    public static void testForScoreStars()
    {
        // Runs on each score report and is skipped once the star is held. Example: a stored total
        // of 45000 and a run reaching 5000 make 50000, which grants the star and saves
        // immediately.
        if (!static_Star_OverallScore)
        {
            if ((static_ActScore + static_Overallscore) >= static_Limit_Overallscore)
            {
                static_Star_OverallScore = true;
                static_newStarUnlock = true;
                if (instance != null)
                {
                    if (instance.infoText_OverallScore != null && instance.numberOfActivatetPanels == 0)
                    {
                        instance.infoText_OverallScore.SetActive(true);
                        instance.numberOfActivatetPanels++;
                    }
                }
                saveLevelbasedValues(levelkey);
            }
        }
    }

    IEnumerator delayedStarRewards()
    {
        // wait three frames to make sure the balancer (who also gives coin-spawner new values) is initialized
        yield return null;
        yield return null;
        yield return null;
        giveStarRewards();
        increaseDifficultyMultiplier();
    }

    private void giveStarRewards()
    {
        // Rewards stack, so each higher count also applies every lower count's boost. Zero stars
        // applies nothing.
        switch (countStars())
        {
            case 1:
                increaseCoinSpawnRate();
                break;
            case 2:
                increaseCoinSpawnRate();
                increaseFoodAmount();
                break;
            case 3:
                increaseCoinSpawnRate();
                increaseFoodAmount();
                increaseScoreMultiplier();
                break;
            default:
                break;
        }
    }

    private void showStarRewards(int stars)
    {
        // Only the indicator for the exact count is shown. For zero stars nothing is changed.
        switch (stars)
        {
            case 1:
                myEnable(StarBonus1, true);
                myEnable(StarBonus2, false);
                myEnable(StarBonus3, false);
                break;
            case 2:
                myEnable(StarBonus1, false);
                myEnable(StarBonus2, true);
                myEnable(StarBonus3, false);
                break;
            case 3:
                myEnable(StarBonus1, false);
                myEnable(StarBonus2, false);
                myEnable(StarBonus3, true);
                break;
            default:
                break;
        }
    }

    private void myEnable(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }




    private void increaseCoinSpawnRate()
    {
        if (CoinSpawner != null)
        {
            // Both bounds shrink by the same factor, e.g. 3 s becomes 1.98 s. This runs once per
            // scene load, from the coroutine started in Awake.
            CoinSpawner.maxTimeBetweenSpawn = coinIntervallFactor * CoinSpawner.maxTimeBetweenSpawn;
            CoinSpawner.minTimeBetweenSpawn = coinIntervallFactor * CoinSpawner.minTimeBetweenSpawn;
        }
        else
        {
            Debug.LogError("Could not decrease coin-spawn intervall, link to script is missing.");
        }

        if (Bonus1_Panel != null)
        {
            Bonus1_Panel.SetActive(true);
        }
    }

    private void increaseFoodAmount()
    {
        if (FoodSpawner != null)
        {
            // Rounded to whole items, e.g. 10 becomes 15.
            FoodSpawner.maxFood = Mathf.RoundToInt(maxFoodIncreaseFactor * FoodSpawner.maxFood);
        }
        else
        {
            Debug.LogError("Could not increase Max food, link to script is missing.");
        }

        if (Bonus2_Panel != null)
        {
            Bonus2_Panel.SetActive(true);
        }
    }

    private void increaseScoreMultiplier()
    {
        if (scoreCounter.instance != null)
        {
            // Passes the factor itself (1.1), not a fraction like the difficulty bonus.
            scoreCounter.instance.setLevelProgressMultiplier(scoreIncreaseFactor);
        }
        else
        {
            Debug.LogError("Static instance of ScoreCounter is missing.");
        }
        if (Bonus3_Panel != null)
        {
            Bonus3_Panel.SetActive(true);
        }
    }

    private void increaseDifficultyMultiplier()
    {
        if (scoreCounter.instance != null)
        {
            // Applied whatever the star count, right after giveStarRewards.
            scoreCounter.instance.setLevelDifficultyMultiplier(scoreBonus);
        }
        else
        {
            Debug.LogError("Static instance of ScoreCounter is missing.");
        }
    }



    /// <summary>
    /// Return actual number of stars aquiered
    /// </summary>
    /// <returns></returns>
    private static int countStars() {

        // Recounted from the flags on every call, so a save always stores the count that matches
        // them. The count is also pushed to the on-screen text.
        static_numberOfStars = 0;

        if (static_Star_OverallScore)
            static_numberOfStars++;
        if (static_Star_Snakes)
            static_numberOfStars++;
        if (static_Star_Collectible)
            static_numberOfStars++;

        if (instance != null)
        {
            if (instance.ActualStarCnt != null)
            {
                instance.ActualStarCnt.text = static_numberOfStars.ToString();
            }
        }


        return static_numberOfStars;
    }

    /// <summary>
    /// Each symbol mirrors its flag at this moment. Stars earned later in the scene are not shown
    /// until the next Awake.
    /// </summary>
    private void enableStarObjects()
    {
        if (starsymbol_Snakes != null)
        {
            if (static_Star_Snakes)
                starsymbol_Snakes.SetActive(true);
            else
                starsymbol_Snakes.SetActive(false);
        }

        if (starsymbol_OverallScore != null)
        {
            if (static_Star_OverallScore)
                starsymbol_OverallScore.SetActive(true);
            else
                starsymbol_OverallScore.SetActive(false);
        }

        if (starsymbol_Collectible != null)
        {
            if (static_Star_Collectible)
                starsymbol_Collectible.SetActive(true);
            else
                starsymbol_Collectible.SetActive(false);
        }
    }


    private void loadLevelbasedValues(string lvlKey)
    {
        static_numberOfStars = SecurePlayerPrefs.GetInt(lvlKey + "_stars", true);
        static_Star_Collectible = SecurePlayerPrefs.GetBool(lvlKey + "star_col", true);
        static_Star_OverallScore = SecurePlayerPrefs.GetBool(lvlKey + "star_oa_score", true);
        static_Star_Snakes = SecurePlayerPrefs.GetBool(lvlKey + "star_snakes", true);
        // A new run starts at zero: the stored overall score already holds the last run.
        static_ActScore = 0;
        static_Overallscore = SecurePlayerPrefs.GetInt(lvlKey + "_Overallscore", true);
    }


    private static void saveLevelbasedValues(string lvlKey)
    {
        // countStars runs first so the stored star count matches the flags written below.
        int st = countStars();

        SecurePlayerPrefs.SetInt(lvlKey + "_stars", st, true);
        PlayerPrefs.SetInt(lvlKey + "_s", st);

        SecurePlayerPrefs.SetBool(lvlKey + "star_col", static_Star_Collectible, true);
        SecurePlayerPrefs.SetBool(lvlKey + "star_oa_score", static_Star_OverallScore, true);
        SecurePlayerPrefs.SetBool(lvlKey + "star_snakes", static_Star_Snakes, true);
        SecurePlayerPrefs.SetInt(lvlKey + "_ActScore", static_ActScore, true);
        // The stored total includes the current run. static_Overallscore itself is not advanced,
        // so repeated saves in one scene write the same sum instead of adding the run twice.
        SecurePlayerPrefs.SetInt(lvlKey + "_Overallscore", static_Overallscore + static_ActScore, true);
    }


    private static void updateDesignerView()
    {
        if (instance != null)
        {
            instance.___Star_Collectible = static_Star_Collectible;
            instance.___Star_Snakes = static_Star_Snakes;
            instance.___Star_OverallScore = static_Star_OverallScore;
            instance.___newStarUnlock = static_newStarUnlock;
            instance.___ActScore = static_ActScore;
            // Shows the running total the same way it will be stored.
            instance.___Overallscore = static_Overallscore + static_ActScore;
            instance.___numberOfStars = static_numberOfStars;
        }
    }




    // Update is called once per frame
    void Update () {
		if (___deleteEntries)
        {
            deleteEntries();
            ___deleteEntries = false;
        }
	}


    private void deleteEntries()
    {
        // Clears the statics before saving, so zeros overwrite this level's stored flags and
        // totals.
        resetStaticValues();
        updateDesignerView();
        saveLevelbasedValues(levelkey);
    }

    private void resetStaticValues()
    {
        // Also resets the difficulty statics, which Awake sets again for the next scene.
        mapDiff = difficulty.Easy;
        scoreBonus = 0;
        static_Star_Snakes = false;
        static_Star_OverallScore = false;
        static_Star_Collectible = false;
        static_newStarUnlock = false;
        static_ActScore = 0;
        static_Overallscore = 0;
        static_numberOfStars = 0;
    }
    

    void OnDestroy()
    {
        // Saves before resetting, because the reverse order would store zeros. Clearing instance
        // stops the static methods from touching this destroyed object.
        saveLevelbasedValues(levelkey);
        resetStaticValues();
        instanceValid = false;
        instance = null;
    }
}
