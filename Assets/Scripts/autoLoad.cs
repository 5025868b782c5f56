/*
 * Loads the scene named levelName a tenth of a second after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class autoLoad : MonoBehaviour {
	public string levelName = "directLoad";
	// Use this for initialization
	void Start () {
		StartCoroutine(delayed());
	}
	
	IEnumerator delayed(){

		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel(levelName);
		
	}

}
