using UnityEngine;
using System.Collections;

public class xpLevelingExecuter : MonoBehaviour
{
	public static bool speedupGluttonyEnabled;
	public static float speedupGluttonyDuration;
	public static bool obstacleScoreMultiplier;
	public static float obstacleScoreDuration;
	public static int additionaAbilityCoins;
}
