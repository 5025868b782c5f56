/*
 * Chooses one featured map per calendar day from mapPool and keeps it in a static field. Start
 * reuses the stored map when the stored date string equals today's short date; otherwise it draws
 * a new map and stores both. After each level load the active scene's name is compared with it. A
 * match sets ActualMapIsFeatured and featuringFactor 2, and anything else resets them to false and
 * 1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class featuringController : MonoBehaviour {

    public DateTime timer;
    private string keyDay = "lastFeatureDay";
    private string mapKey = "lastFreaturedMap";
    private bool isInitialized = false;
    public bool __ActualMapIsFeatured;

    private static string featuredMap = "Level1";
    public string __featuredMap = "Level1";

    public string[] mapPool;

    public static int featuringFactor = 1;

    public static bool ActualMapIsFeatured;
    public bool __testNew;
    private DateTime now;

    private void Start()
    {
        
        string tmpDay_string = string.Empty;
        tmpDay_string = SecurePlayerPrefs.GetString(keyDay, true);
        now = System.DateTime.Now;

        if (tmpDay_string == now.ToShortDateString())
        {
            featuredMap = SecurePlayerPrefs.GetString(mapKey, true);
        }
        else
        {
            newFeaturedMap();
        }
    }

    void newFeaturedMap()
    {
        int c = mapPool.Length;
        // mapPool needs at least one entry, since the integer Range excludes c.
        int i = UnityEngine.Random.Range(0, c);

        featuredMap = mapPool[i];
        SecurePlayerPrefs.SetString(mapKey, featuredMap, true);
        // Uses the date captured in Start, so a later reroll through __testNew still stamps that
        // day.
        SecurePlayerPrefs.SetString(keyDay, now.ToShortDateString(), true);
    }

    public static bool isFeatured (string mapName)
    {
        if(mapName == featuredMap) { return true; }
        return false;
    }

    void OnLevelWasLoaded()
    {
        if(SceneManager.GetActiveScene().name == featuredMap)
        {
            ActualMapIsFeatured = true;
            featuringFactor = 2;
        }
        else
        {
            ActualMapIsFeatured = false;
            featuringFactor = 1;
        }
    }

    void Update()
    {
        if (__testNew)
        {
            __testNew = false;
            newFeaturedMap();
        }

        // Statics are not shown in the Inspector, so these instance copies are refreshed every
        // frame.
        __featuredMap = featuredMap;
        __ActualMapIsFeatured = ActualMapIsFeatured;
    }
}
