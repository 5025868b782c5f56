using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Intro ()
	{
		Build.Camera(new Vector3(0, 20, 0), new Vector3(90, 0, 0));
		Lasting();
	}
}
