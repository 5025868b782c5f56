using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>What lives on across scenes (dontDestroy), made by the intro; a scene started directly makes it once too.</summary>
	static void Lasting ()
	{
		ScreensLasting();
	}
}
