using UnityEngine;
using System.Collections;

/// <summary>
/// Applies the unlocked abilities to the level it sits in.
/// </summary>
public class xpLevelingExecuter : MonoBehaviour
{
	public static bool speedupGluttonyEnabled;
	public static float speedupGluttonyDuration;
	public static bool obstacleScoreMultiplier;
	public static float obstacleScoreDuration;
	public static int additionaAbilityCoins;

	// The saved abilities: gluttony speed-up, obstacle score multiplier, extra coins.
	public static readonly string[] abilityKeys = { "abilityGluttony", "abilityObstacleScore", "abilityCoins" };

	public float gluttonyDuration = 3f;
	public float obstacleDuration = 5f;
	public int abilityCoins = 1;

	void Awake ()
	{
		speedupGluttonyEnabled = SecurePlayerPrefs.GetBool(abilityKeys[0], true);
		speedupGluttonyDuration = gluttonyDuration;
		obstacleScoreMultiplier = SecurePlayerPrefs.GetBool(abilityKeys[1], true);
		obstacleScoreDuration = obstacleDuration;
		additionaAbilityCoins = SecurePlayerPrefs.GetBool(abilityKeys[2], true) ? abilityCoins : 0;
	}
}
