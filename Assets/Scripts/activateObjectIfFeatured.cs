/*
 * Waits five frames after Start, then activates every listed object if featuringController reports
 * the current map as featured.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class activateObjectIfFeatured : MonoBehaviour {

	public GameObject[] activateOnFeatured;

	// Use this for initialization
	void Start () {
		StartCoroutine(delayedTest());
	}
	
	IEnumerator delayedTest(){
		// Each null yield skips one frame, so the check runs on the fifth frame after Start.
		for(int i=0;i<5;i++){
			yield return null;
		}

		if(featuringController.ActualMapIsFeatured && activateOnFeatured!=null){
			foreach(GameObject go in activateOnFeatured){
				go.SetActive(true);
			}
		}
	}

}
