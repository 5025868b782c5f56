/*
 * Builds the mini-game scene around one MiniGameController. The panels and Texts it needs are made
 * first, so the controller callback can find them by child name. The game-over, highscore and
 * reward-offer panels start hidden for the controller to show. A start button gated by
 * TimedButton, a coin counter, a PauseScript that starts paused and a PlayerSelector holding every
 * character's head finish the scene. Unlike the levels, it does not call Lasting.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void MiniGame ()
	{
		Build.Camera(new Vector3(0, 20, 0), new Vector3(90, 0, 0));
		Transform canvas = Build.Canvas("MiniGameCanvas").transform;

		GameObject controller = Build.Obj("MiniGameController");
		// The spawn list gets one child point per character, four in all.
		var spawnList = Build.Add<miniGameSubSpawnList>(Build.Obj("SpawnPoints", null, new Vector3(-6, 0, -4)), s => { s.arrangeInX = true; s.deltaX = 4; });
		spawnList.spawnPoints = new GameObject[characters.Length];
		for (int i = 0; i < characters.Length; i++) spawnList.spawnPoints[i] = Build.Obj("SpawnPoint" + i, spawnList.transform);
		var foodFew = Build.Obj("foodFew");
		var foodMany = Build.Obj("foodMany");

		// These Texts must exist before the controller callback, which looks them up by name under
		// gameOver.
		GameObject gameover = Build.Obj("gameOver", canvas);
		Build.Text("gameOverInfo", gameover.transform, "round over");
		Build.Text("reward", gameover.transform);
		Build.Text("nextReward", gameover.transform);
		Build.Text("nextRewardScore", gameover.transform);
		gameover.SetActive(false);
		GameObject highscore = Build.Obj("newHighscore", canvas);
		Build.Text("newHighscoreInfo", highscore.transform, "new best");
		highscore.SetActive(false);
		GameObject offer = Build.Obj("rewardOffer", canvas);
		Build.Text("rewardOfferInfo", offer.transform, "more coins for an advert");
		offer.SetActive(false);

		var mgc = Build.Add<MiniGameController>(controller, m =>
		{
			m.spawnLists = new[] { spawnList };
			m.spawnParent = Build.Obj("Snakes");
			m.bodySpawnDeltaPosition = new Vector3(0, 0, -1);
			// The foodFew entry applies from 1 snake and foodMany from 3.
			m.foodSpawnConfig = new[]
			{
				new MiniGameController.appleConfig { minSnakeCnt = 1, objectToActivate = foodFew },
				new MiniGameController.appleConfig { minSnakeCnt = 3, objectToActivate = foodMany },
			};
			// Reward thresholds rise: a score of 10 gives 100 coins, 30 gives 200 and 60 gives
			// 500.
			m.coinRewards = new[]
			{
				new MiniGameController.coinReward { score = 10, reward = 100 },
				new MiniGameController.coinReward { score = 30, reward = 200 },
				new MiniGameController.coinReward { score = 60, reward = 500 },
			};
			// The curve rises from 0 to 0.5 at the midpoint and returns to 0 at 1.
			m.moveCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.5f), new Keyframe(1, 0));
			m.foodParticle = Build.Add<ParticleSystem>(Build.Obj("foodParticles"));
			m.gameOverAnimator = Build.Add<Animator>(gameover);
			m.scoreText = Build.Text("score", canvas, "0");
			m.lerpScoreText = Build.Text("shownScore", canvas, "0");
			m.timeLeftText = Build.Text("timeLeft", canvas);
			m.maxScoreValue = Build.Text("bestScore", canvas);
			m.RewardValue = gameover.transform.Find("reward").GetComponent<Text>();
			m.nextRewardValue = gameover.transform.Find("nextReward").GetComponent<Text>();
			m.nextScoreForNextReward = gameover.transform.Find("nextRewardScore").GetComponent<Text>();
			// The large touch field is also the object deactivated at game over.
			m.klickerTouchbutton = Build.TouchField("klicker", canvas, new Vector2(540, 700), new Vector2(800, 800));
			m.activateOnGameover = gameover;
			m.deActivateOnGameover = m.klickerTouchbutton.gameObject;
			m.activateOnNewHighscore = highscore;
			m.gameoverAdManagement = Build.Add<GameoverReward>(Build.Obj("GameoverReward"), g => g.offer = offer);
		});
		Button start = Build.Button("start", canvas, mgc.UI_startGame);
		// TimedButton sits on the start button itself and shows its lock time in startLock.
		mgc.timedButton = Build.Add<TimedButton>(start.gameObject, t => { t.timedButton = start; t.timeUntilButtonActivation = Build.Text("startLock", canvas); });
		mgc.moneycounter = Build.Add<MoneyCounter>(Build.Obj("MoneyCounter"), m => m.moneyText = new[] { Build.Text("coins", canvas) });
		// PauseScript starts with paused set.
		Build.Add<PauseScript>(Build.Obj("PauseScript"), p => p.paused = true);
		// The selector gets the same character list, and Heads builds each head prefab with an
		// Animator.
		Build.Add<PlayerSelector>(Build.Obj("PlayerSelector"), p => { p.items = characters; p.heads = Heads(); });
		// Back goes to the menu scene, which is registered as directLoad.
		LoadButton("back", canvas, "directLoad");
	}
}
