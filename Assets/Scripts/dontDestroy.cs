/*
 * Keeps this object alive across scene loads from Awake on.
 */
using UnityEngine;

public class dontDestroy : MonoBehaviour {
	void Awake(){
		DontDestroyOnLoad (this);
	}
}
