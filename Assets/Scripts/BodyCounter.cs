/*
 * Counts the live objects marked countMe in a static total: each adds one in Start, removes one in
 * OnDestroy, and copies the total into _acutalCount every frame.
 */
using UnityEngine;

public class BodyCounter : MonoBehaviour {

	public bool countMe;
	bool iWasCounted;
	public static int bodyCount;
	public int _acutalCount;
	// Use this for initialization
	public void Start () {
		if(countMe){
			bodyCount++;
			iWasCounted=true;
		}

	}

	void Update(){
		_acutalCount = bodyCount;
	}

	public void OnDestroy(){
		if(iWasCounted){
			bodyCount--;
			// Clearing the flag stops a second OnDestroy call from subtracting twice.
			iWasCounted=false; 
		}
	}

}
