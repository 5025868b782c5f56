/*
 * Counts one progress step each time boost, time slow and bomb have all been collected while the
 * challenge is active and not completed. The three flags then reset, so every step needs all three
 * again.
 */
using UnityEngine;

public class challenge_Powerups : challengeImplementation {

    public bool got_boost = false;
    public bool got_timeslow = false;
    public bool got_bomb = false;
    
    public void boosted()
    {
        got_boost = true;
        testReward();
    }

    public void timeslowed()
    {
        got_timeslow = true;
        testReward();
    }

    public void bombed()
    {
        got_bomb = true;
        testReward();
    }

    void testReward()
    {
        // Flags collected while the challenge is inactive or completed stay set and count toward
        // the next check.
        if (got_bomb && got_boost && got_timeslow && _cState.active && !_cState.isCompleted)
        {
            got_bomb = false;
            got_boost = false;
            got_timeslow = false;

            increase(1);

            calculatePercentage(reward, null);
        }
    }

    private void reward()
    {

    }
}
