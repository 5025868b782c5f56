using UnityEngine;
using System.Collections;

public class PauseScript : MonoBehaviour
{
	public static PauseScript instance;
	public bool paused;

	void Awake ()
	{
		instance = this;
	}

	void OnDestroy ()
	{
		// Leaving the level while paused doesn't leave time stopped.
		Time.timeScale = 1f;
		instance = null;
	}

	public void Pause ()
	{
		paused = true;
		Time.timeScale = 0f;
	}

	public void unPause ()
	{
		paused = false;
		Time.timeScale = 1f;
	}
}
