using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The menu's screens (settings, achievements, links) in "directLoad".</summary>
	static void MenuScreens ()
	{
	}

	/// <summary>The screens' lasting objects (music, featured level) in the intro.</summary>
	static void ScreensLasting ()
	{
	}
}
