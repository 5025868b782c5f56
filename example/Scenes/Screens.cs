using System.Linq;
using System.Reflection;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The menu's screens in "directLoad": settings, links, XP bar and first start, each on its canvas; the achievements canvas shown.</summary>
	static void MenuScreens (Canvas menu)
	{
		// A key the first start writes: the colour manager then applies its first colour.
		Build.Add<defaultPlayerPrefsKey>(Build.Obj("DefaultKeys"), d => { d.key = "actualColorIndex"; d.value = "0"; });
		Light light = Build.Add<Light>(Build.Obj("Directional Light"));
		Build.Add<SzeneBasedEnable>(Build.Obj("AchievementsEnabler"));
		// The lasting claim buttons credit the menu's coin counter.
		foreach (ingameAchievement a in Object.FindObjectsOfType<ingameAchievement>())
			a.collectAchievementReward.GetComponent<claimAchievementReward>().mc = Object.FindObjectOfType<MoneyCounter>();

		GameObject settings = Build.Canvas("Settings");
		Transform s = settings.transform;
		FramerateManager fps = Build.Add<FramerateManager>(settings);
		fps.optTextForState = Build.Text("Framerate", s);
		fps.Framerate_toggle = Build.Toggle("FramerateToggle", s, on => fps.changeFrameSetting());

		ShadowManager shadow = Build.Add<ShadowManager>(settings, m => m.mylight = light);
		shadow.optTextForState = Build.Text("Shadows", s);
		shadow.Shadow_toggle = Build.Toggle("ShadowsToggle", s, on => shadow.changeShadow());

		LanguageManager language = Build.Add<LanguageManager>(settings, l =>
		{
			l.languages = new[] { "English", "German", "French" };
			l.leanLocalization = Build.Add<LeanLocalization>(Build.Obj("LeanLocalization"));
		});
		Build.Button("NextLanguage", s, language.UI_next_language);

		resolutionManager resolution = Build.Add<resolutionManager>(settings, r =>
		{
			r.uniResolutions = new[] {
				new resolutionManager.uniResolution { displayedText = "LOW", factorFromInitialResolution = 0.5f },
				new resolutionManager.uniResolution { displayedText = "MEDIUM", factorFromInitialResolution = 0.75f } };
			r.resolutionText = Build.Text("Resolution", s);
			r.uniResolutionText = Build.Text("ResolutionPreset", s);
		});
		Build.Button("ResolutionUp", s, resolution.nextHigherResolution);
		Build.Button("ResolutionDown", s, resolution.nextLowerResolution);

		// The slider's saved value sets nothing on load; only a change calls setVolume.
		Slider volume = Build.Slider("Volume", s);
		volume.maxValue = 100;
		volume.value = 100;
		volume.onValueChanged.AddListener(Build.Add<sliderToVolume>(volume.gameObject, v => v.volumeSlider = volume).setVolume);

		SwitchThroug_Prefs scheme = Build.Add<SwitchThroug_Prefs>(settings, p =>
		{
			p.prefsKey = "ControlSheme";
			p.switchableOptions = new[] { "SWIPE", "LEFT / RIGHT", "CROSS", "3 / 7", "SWIPE NO BREAK" }
				.Select(t => new SwitchThroug_Prefs.options { standardText = t }).ToArray();
			p.ButtonText = Build.Text("ControlScheme", s);
		});
		Build.Button("ControlUp", s, scheme.upperOption);
		Build.Button("ControlDown", s, scheme.lowerOption);

		canvasImageColorManager colors = Build.Add<canvasImageColorManager>(settings, c =>
			c.preSetColors = new[] { Color.white, new Color(1f, 0.6f, 0.2f), new Color(0.3f, 0.6f, 1f) });
		Build.Button("NextColor", s, colors.nextColorIndex);

		GameObject links = Build.Canvas("Links");
		Build.Button("Feedback", links.transform, Build.Add<Email>(links).SendEmail);
		Build.Button("Rate", links.transform, Build.Add<OpenURL>(links, o =>
		{
			o.and_url = "market://details?id=com.studio.example.snake";
			o.else_url = "https://play.google.com/store/apps/details?id=com.studio.example.snake";
		}).loadurl);

		GameObject xp = Build.Canvas("XpBar");
		XpBarControl bar = Build.Add<XpBarControl>(xp, x =>
		{
			x.backgroundSlider = Build.Slider("XpBackground", xp.transform);
			x.foregroundSlider = Build.Slider("XpForeground", xp.transform);
			x.levelText = Build.Text("XpLevel", xp.transform, "1");
			x.soundOnXP = Build.Add<AudioSource>(xp, a => a.playOnAwake = false);
		});
		// Stands in for ticking the script's test box in the inspector.
		Build.Toggle("XpBarTest", xp.transform, on => bar.test = true);

		Canvas[] screens = { settings.GetComponent<Canvas>(), links.GetComponent<Canvas>(), xp.GetComponent<Canvas>() };
		colors.dependentImages = screens.Select(c => Build.Rect(c.name + "Background", c.transform, Vector2.zero, Vector2.zero).gameObject.AddComponent<Image>()).ToArray();

		Canvas first = Build.Canvas("FirstStart").GetComponent<Canvas>();
		first.enabled = false;
		Build.Text("Welcome", first.transform, "Swipe to steer, eat to grow");
		// The first start hides the menu with the screens until the welcome is done.
		Canvas[] hidden = screens.Append(menu).ToArray();
		Build.Add<firstStartCanvasSetter>(first.gameObject, f => { f.canvasToActivate = first; f.canvasToDeactivate = hidden; });
		Build.Button("FirstStartDone", first.transform, () => { foreach (Canvas c in hidden) c.enabled = true; first.enabled = false; });
	}

	/// <summary>A level's screen parts, made last in the level on its UI canvas: the featured-level badge and the level's colour.</summary>
	static void LevelScreens (Transform ui)
	{
		GameObject featured = Build.Text("FeaturedLevel", ui, "FEATURED LEVEL: COINS x2").gameObject;
		featured.SetActive(false);
		Build.Add<activateObjectIfFeatured>(ui.gameObject, a => a.activateOnFeatured = new[] { featured });
		Build.Add<levelBasedUIcolors>(ui.gameObject, l =>
		{
			l.imageColor = new Color(0.4f, 0.8f, 0.3f);
			l.dependentImages = ui.GetComponentsInChildren<Image>(true);
		});
	}

	/// <summary>The screens' lasting parts, made after the intro's dontDestroy objects: the music, the achievements' claim buttons and notifier.</summary>
	static void ScreensLasting ()
	{
		GameObject music = Build.Obj("Music");
		Build.Add<dontDestroy>(music);
		AudioSource[] songs = new[] { 95f, 80f }.Select((length, i) =>
			Build.Add<AudioSource>(music, a => { a.clip = AudioClip.Create("Song" + (i + 1), length); a.playOnAwake = false; })).ToArray();
		Build.Add<MusicPlayer>(music, m =>
		{
			m._audioSources = songs;
			typeof(MusicPlayer).GetField("fadeDuration", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m, 2f);
		});

		// Each achievement's line on the achievements canvas gets its claim button, shown while a reward waits.
		ingameAchievement[] achievements = Object.FindObjectsOfType<ingameAchievement>();
		foreach (ingameAchievement a in achievements)
		{
			Transform line = a.achivementNameText.transform.parent;
			Button claim = Build.Button(line.name + "Claim", line);
			claim.onClick.AddListener(Build.Add<claimAchievementReward>(claim.gameObject, c => c.achievement = a).claim);
			claim.gameObject.SetActive(false);
			a.collectAchievementReward = claim;
		}
		// On the achievements' holder, which stays active while their canvas is hidden in a level.
		GameObject badge = Build.Obj("RewardBadge", GameObject.FindGameObjectWithTag("AchievmentsCanvas").transform);
		Build.Add<achivement_notifier>(achievements[0].gameObject, n =>
		{
			n.achievementsToTest = achievements;
			n.notificationObject = badge;
			n.notificationText = Build.Text("UnclaimedRewards", badge.transform);
		});
		badge.SetActive(false);
	}
}
