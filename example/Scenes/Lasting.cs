using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The levels a day's featured map is picked from.</summary>
	static readonly string[] levels = { "Level1", "Level2" };

	/// <summary>What lives on across scenes (dontDestroy), made by the intro; a scene started directly makes it once too.</summary>
	static void Lasting ()
	{
		GameObject featuring = Build.Obj("Featuring");
		Build.Add<dontDestroy>(featuring);
		Build.Add<featuringController>(featuring, f => f.mapPool = levels);

		// The achievements count in every scene; their screen is shown in the menu (SzeneBasedEnable).
		GameObject achievements = Build.Obj("Achievements");
		Build.Add<dontDestroy>(achievements);
		Transform screen = Build.Canvas("AchievementsCanvas", achievements.transform).transform;
		screen.tag = "AchievmentsCanvas";
		Achievement<achievement_Play_Rounds>(achievements, screen, "RoundsPlayed", 10, 50, 100, 500, 1000);
		Achievement<achievement_Score>(achievements, screen, "Highscore", 50, 100, 200, 500, 1000);
		Achievement<achievement_ProgessScore>(achievements, screen, "TotalScore", 500, 2000, 10000, 50000, 200000);
		Achievement<achievement_CollectableUnlockCharacters>(achievements, screen, "Collectables", 1, 2, 3, 5, 10);
		Achievement<achivement_collectPowerups>(achievements, screen, "PowerUps", 5, 20, 50, 100, 500);
		Achievement<achievement_compl_daily_challenges>(achievements, screen, "DailyChallenges", 1, 5, 10, 30, 100);
		Achievement<achievement_UnlockCharacters>(achievements, screen, "Characters", 1, 2, 3, 4, 5);

		// The daily challenges: one is active a day, its progress shown on screen in every scene.
		GameObject challenges = Build.Obj("DailyChallenges");
		Build.Add<dontDestroy>(challenges);
		Transform canvas = Build.Canvas("ChallengeCanvas", challenges.transform).transform;
		Text challengeName = Build.Text("challenge", canvas);
		Text progress = Build.Text("challengeProgress", canvas);
		Build.Add<ChallengeTimer>(challenges, t => t.challengePercentage_Slider = Build.Slider("challengeBar", canvas));
		Challenge<challenge_eat>(challenges, challengeName, progress, "Eat 50 food", 50, 100);
		Challenge<challenge_movingObstacle>(challenges, challengeName, progress, "Get cut by 3 bugs", 3, 100);
		Challenge<challenge_freezeMovingObstacle>(challenges, challengeName, progress, "Get cut by a bug while slow", 1, 150);
		Challenge<challenge_powerupCnt>(challenges, challengeName, progress, "Collect 5 power-ups", 5, 100);
		Challenge<challenge_powerUp3diff>(challenges, challengeName, progress, "Collect 3 kinds of power-ups", 1, 150);
		Challenge<challenge_bigDiet>(challenges, challengeName, progress, "Diet a long snake", 1, 100);
		Challenge<challenge_playRounds>(challenges, challengeName, progress, "Play 5 rounds", 5, 100);
		Challenge<challenge_highscore>(challenges, challengeName, progress, "Score 100 points", 100, 100);
		Challenge<challenge_multiplier>(challenges, challengeName, progress, "Reach the length limit 3 times", 3, 150);
		Challenge<challenge_scoreMultiFood>(challenges, challengeName, progress, "Eat 10 food with a multiplier", 10, 150);
		Challenge<challenge_lotterie>(challenges, challengeName, progress, "Play the lottery", 1, 50);
		ScreensLasting();
	}

	/// <summary>An achievement with its stages (rewards 10, 20, 50, 100, 200 coins) and its line on the achievements screen.</summary>
	static void Achievement<T> (GameObject holder, Transform screen, string name, params int[] targets) where T : ingameAchievement
	{
		Transform line = Build.Obj(name, screen).transform;
		Build.Add<T>(holder, a =>
		{
			a.achievementStageTargetValues = targets;
			a.achievementRewardValues = new[] { 10, 20, 50, 100, 200 };
			a.achivementNameText = Build.Text(name + "Name", line, name);
			a.achievementProgressText = Build.Text(name + "Progress", line);
			a.nextTargetText = Build.Text(name + "NextTarget", line);
			a.rewardButtonRewardValue = Build.Text(name + "Reward", line);
			a.achivementSlider = Build.Slider(name + "Stages", line);
			a.achievementScrollbar = Build.Rect(name + "Bar", line, Vector2.zero, new Vector2(300, 20)).gameObject.AddComponent<Scrollbar>();
		});
	}

	/// <summary>A daily challenge: its task (a hidden base text), goal and coin reward; all write the same name and progress Texts.</summary>
	static void Challenge<T> (GameObject holder, Text name, Text progress, string task, float goal, int coins) where T : challengeImplementation
	{
		Text baseText = Build.Text(typeof(T).Name, holder.transform, task);
		baseText.enabled = false;
		Build.Add<T>(holder, c =>
		{
			c._cState.numberToReach = goal;
			c._cState.rewardValue = coins;
			c._challengeProgressTexts.translatedBaseText = baseText;
			c._challengeProgressTexts.challengeNameText = name;
			c._challengeProgressTexts.challengeProgressValue = progress;
		});
	}
}
