/*
 * Coroutine that waits real seconds, so pausing via Time.timeScale doesn't stretch it.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        // Zero or negative time exits immediately, without yielding.
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
