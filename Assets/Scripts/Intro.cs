/*
 * Unity component whose Start coroutine waits one second, then ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Intro : MonoBehaviour {
	public virtual IEnumerator Start () {
		// Uses scaled game time, so a zero Time.timeScale stalls it.
		yield return new WaitForSeconds(1f);
	}
}
