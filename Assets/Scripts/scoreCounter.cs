using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The round's score: points times the multipliers, shown in scoreText and reported to the level's
/// progress.
/// </summary>
public class scoreCounter : MonoBehaviour
{
	public static scoreCounter instance;
	public Text scoreText;
	public float score;
	private float scoreMultiplier = 1f;
	private float levelProgressMultiplier = 1f;
	private float levelDifficultyMultiplier = 1f;

	void Awake ()
	{
		instance = this;
	}

	void OnDestroy ()
	{
		instance = null;
	}

	public void addScore (float points)
	{
		score += points * scoreMultiplier * levelProgressMultiplier * levelDifficultyMultiplier * PowerUpManager.PointMultiplierFactor;
		scoreText.text = Mathf.RoundToInt(score).ToString();
		LevelProgressAndBalance.ReportScore(Mathf.RoundToInt(score));
	}

	public void increaseScoreMultiplier (float f)
	{
		scoreMultiplier += f;
		challenge_multiplier.Static_addChVal(1);
	}

	public void setLevelProgressMultiplier (float f)
	{
		levelProgressMultiplier = f;
	}

	/// <summary>
	/// f is the difficulty's bonus, e.g. 0.2 scores 1.2 times.
	/// </summary>
	public void setLevelDifficultyMultiplier (float f)
	{
		levelDifficultyMultiplier = 1f + f;
	}
}
