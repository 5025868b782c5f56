using UnityEngine;
using System.Collections;

/// <summary>
/// The first input starts the round; the head moves while ExitScript.isRunning.
/// </summary>
public class swipeToPlay : MonoBehaviour
{
	private bool started;

	public void swipeOccured ()
	{
		if (started) return;
		started = true;
		ExitScript.setRunning();
	}
}
