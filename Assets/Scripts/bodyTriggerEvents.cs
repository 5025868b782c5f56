/*
 * Reacts to a body part touching an object tagged "MovingObstacle" while the game is not over. It
 * plays a sound, and when cutting is enabled it updates challenges, may grant a score multiplier,
 * and resets the tail from the part in front of this one, or from the head if this part is the
 * first.
 */
using UnityEngine;

public class bodyTriggerEvents : MonoBehaviour
{
    public moveBody mb;
    public bool enableCut;
    public AudioClip soundOnMovingObstacle;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "MovingObstacle" && Gameovermanager.gameover == false)
        {
            // The sound plays only for parts not already marked destroyed.
            if(mb.getWasDestroyed() == false && soundOnMovingObstacle != null)
            {
                AudioSource.PlayClipAtPoint(soundOnMovingObstacle, Camera.main.transform.position);
            }

            if (enableCut)
            {
                challengeUpdate();

                if (xpLevelingExecuter.obstacleScoreMultiplier)
                {
                    PowerUpManager.setPointAbilityMultiplier(2, xpLevelingExecuter.obstacleScoreDuration);
                }

                if (mb.prevBodyElement != null)
                {
                    mb.prevBodyElement.resetTail(true);
                }
                else if (mb.head != null)
                {
                    mb.head.resetTail(true, false);
                }
            }
        }
    }

    /// <summary>
    /// Only hits on parts not already destroyed count. While the slow power-up is active, a hit
    /// also counts toward the freeze challenge.
    /// </summary>
    void challengeUpdate()
    {
        if(mb != null)
        {
            if (!mb.getWasDestroyed())
            {
                if (PowerUpManager.isSlow)
                {
                    challenge_freezeMovingObstacle.Static_addChVal(1);
                }
                challenge_movingObstacle.Static_addChVal(1);
            }
        }
    }
}
