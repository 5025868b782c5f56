using UnityEngine;
using System.Collections;

public class PauseScript : MonoBehaviour
{
	public static PauseScript instance;
	public bool paused;

	public void Pause () { }
	public void unPause () { }
}
