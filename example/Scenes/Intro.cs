using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Intro ()
	{
		Build.Camera(new Vector3(0, 20, 0), new Vector3(90, 0, 0));
		GameObject intro = Build.Obj("Intro");
		Build.Add<Intro>(intro);
		// The menu loads once the intro has shown for its second.
		GameObject loader = Build.Obj("IntroLoader");
		Build.Add<autoLoad>(loader, a => a.levelName = "directLoad");
		loader.SetActive(false);
		Build.Add<enableAfterXseconds>(intro, e => { e.go = loader; e.timeToActivation = 1; });
		Lasting();
	}
}
