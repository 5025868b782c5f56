using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The characters: the first is free, the last one only in the store.</summary>
	static readonly SnakePurchaseItem[] characters =
	{
		new SnakePurchaseItem { SnakeName = "Snake" },
		new SnakePurchaseItem { SnakeName = "Viper" },
		new SnakePurchaseItem { SnakeName = "Cobra" },
		new SnakePurchaseItem { SnakeName = "Dragon", isBuyable = true, purchaseKeyApple = "ios.dragon", purchaseKeyAndroid = "android.dragon", purchaseKeyWindows = "win.dragon" },
	};

	/// <summary>Each character's head prefab, with its body segments in headBasedConfiguration, and an Animator to eat in the mini-game.</summary>
	static GameObject[] Heads ()
	{
		var heads = new GameObject[characters.Length];
		for (int i = 0; i < heads.Length; i++)
		{
			heads[i] = SnakeHead(characters[i].SnakeName);
			heads[i].AddComponent<Animator>();
		}
		return heads;
	}

	/// <summary>A button that switches on an object with autoLoad, which then loads its scene.</summary>
	static Button LoadButton (string name, Transform parent, string scene)
	{
		GameObject loader = Loader(scene);
		return Build.Button(name, parent, () => loader.SetActive(true));
	}

	/// <summary>The menu's part in a level: the abilities won in the lottery take effect there.</summary>
	static void LevelAbilities ()
	{
		Build.Add<xpLevelingExecuter>(Build.Obj("xpLevelingExecuter"));
	}

	static void Menu ()
	{
		if (Object.FindObjectOfType<featuringController>() == null) Lasting();
		Build.Camera(new Vector3(0, 20, 0), new Vector3(90, 0, 0));
		Transform canvas = Build.Canvas("MenuCanvas").transform;

		GameObject selectorObj = Build.Obj("PlayerSelector");
		var selector = Build.Add<PlayerSelector>(selectorObj);
		var swipe = Build.Add<massSwipe>(selectorObj, s => { s.ps = selector; s.lotterieBrake = 5f; });
		var lotterie = Build.Add<lotterieManager>(Build.Obj("Lotterie"));
		var purchaser = Build.Add<SnakePurchaser>(Build.Obj("SnakePurchaser"), p => p.selector = selector);
		selector.items = characters;
		selector.heads = Heads();
		selector.carousel = Build.Obj("Carousel").transform;
		selector.ms = swipe;
		selector.lm = lotterie;
		selector.purchaser = purchaser;
		selector.snakeName = Build.Text("snakeName", canvas);
		selector.snakeState = Build.Text("snakeState", canvas);

		var info = Build.Obj("abilityInfo", canvas);
		Build.Text("newAbility", info.transform, "random ability");
		info.SetActive(false);
		var abilityButtons = Build.Add<xpLevelAbilityButtonManager>(Build.Obj("AbilityButtons", canvas), m => m.info = info);
		Build.Add<RandomAbilityLotterie>(Build.Obj("RandomAbilityLotterie"), r => r.buttonManager = abilityButtons);

		var fail = Build.Obj("failCanvas", canvas);
		Build.Text("noLuck", fail.transform, "no luck");
		fail.SetActive(false);
		Button lotterieButton = Build.Button("lotterie", canvas, lotterie.startLotterie);
		Button play = LoadButton("play", canvas, "Level1");
		Button level2 = LoadButton("level2", canvas, "Level2");
		Button miniGame = LoadButton("miniGame", canvas, "MiniGame");
		Button buy = Build.Button("buy", canvas, purchaser.UI_purchase_actualSnake);
		Build.Button("restore", canvas, purchaser.UI_restore);
		swipe.lm = lotterie;
		lotterie.ps = selector;
		lotterie.startLotterieButton = lotterieButton;
		// The menu's one coin figure: the lottery shows the bank's coins and follows them.
		lotterie.coinValue = Build.Text("coins", canvas);
		lotterie.ButtonsToDeaktWhileLotterie = new[] { play, level2, miniGame, buy };
		lotterie.buttonAnim = Build.Add<Animator>(lotterieButton.gameObject);
		lotterie.fxOnUnlock = Build.Add<ParticleSystem>(Build.Obj("fxOnUnlock"));
		lotterie.fxOnFail = Build.Add<ParticleSystem>(Build.Obj("fxOnFail"));
		lotterie.failCanvas = fail;
		lotterie.buttonManager = abilityButtons;
		Build.Add<TestForPossibleLotterie>(Build.Obj("TestForPossibleLotterie"), t => t.lotteriePossibleButtonAnimator = lotterie.buttonAnim);

		// Credits the achievement claims; the lottery's figure shows them.
		Build.Add<MoneyCounter>(Build.Obj("MoneyCounter"));
		Build.Add<ExitScript>(Build.Obj("ExitScript"));
		MenuScreens(canvas.GetComponent<Canvas>());
	}
}
