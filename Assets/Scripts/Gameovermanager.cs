using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Ends the round once and hands its results on: level stars, coins, daily challenge, achievements.
/// </summary>
public class Gameovermanager : MonoBehaviour
{
	public static Gameovermanager instance;
	public static bool gameover;
	public bool _isGameover;
	public GameObject gameoverPanel;
	public GameObject collectablePanel;
	public Text collectableText;

	void Awake ()
	{
		instance = this;
		gameover = false;
	}

	void OnDestroy ()
	{
		instance = null;
	}

	public void setGameover ()
	{
		if (_isGameover) return;
		gameover = true;
		_isGameover = true;
		gameoverPanel.SetActive(true);

		int score = scoreCounter.instance != null ? Mathf.RoundToInt(scoreCounter.instance.score) : 0;
		LevelProgressAndBalance.OnGameover();
		CoinBank.saveCoins();
		// Counted first, so a challenge these complete is paid with this round.
		challenge_playRounds.Static_addChVal(1);
		achievement_Play_Rounds.static_addAchievementValue(1);
		achievement_Score.static_setAchievementValue(score);
		challenge_highscore.Static_addChVal(score);
		SecurePlayerPrefs.SetInt("progressScore", SecurePlayerPrefs.GetInt("progressScore", true) + score, true);

		challenge_RevenueManager rm = challenge_RevenueManager.instance;
		if (rm != null)
		{
			rm.OnGameover();
			if (rm.__challengeFinished)
			{
				rm.delayedClaimTimedReward();
				achievement_compl_daily_challenges.static_addAchievementValue(1);
			}
		}
		TestForPossibleLotterie.testForLotterie();
	}

	/// <summary>
	/// Shows the message of a collected collectable: how many of its kind are found.
	/// </summary>
	public void prepareForCollectable (string name, int number, int max)
	{
		collectablePanel.SetActive(true);
		collectableText.text = CollectableConf.count(name, max) + "/" + max;
	}
}
