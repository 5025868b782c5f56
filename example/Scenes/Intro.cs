using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Intro ()
	{
		Build.Camera(new Vector3(0, 20, 0), new Vector3(90, 0, 0));
		GameObject intro = Build.Obj("Intro");
		Build.Add<Intro>(intro);
		Build.Add<autoLoad>(intro, a => a.levelName = "directLoad");
		Lasting();
	}
}
