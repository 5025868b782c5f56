/*
 * Once a second, sums the unclaimed rewards of the listed achievements. When the sum is above zero
 * it shows the sum in the text and activates the notification object. Otherwise it clears the text
 * and hides the object. Either UI reference may be left unassigned.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class achivement_notifier : MonoBehaviour {

	public GameObject notificationObject;
	public Text notificationText;
	public ingameAchievement[] achievementsToTest; 
	public int __availableSDs;
	public bool __notificationActive;

	// Use this for initialization
	void Start () {
		StartCoroutine(cyclicTest());
	}


	IEnumerator cyclicTest(){
		while(true){
			yield return new WaitForSeconds(1f);
			// Reset before summing, so each tick reflects only the current pending rewards.
			// Example: rewards 0, 3 and 2 give 5, and the badge shows.
			__availableSDs = 0;
			foreach(ingameAchievement a in achievementsToTest){
				__availableSDs += a.__actualRewardValue;
			}

			if(__availableSDs>0){
				__notificationActive = true;
			}else{
				__notificationActive = false;
			}

			if(notificationText!=null){
				if(__notificationActive){
					notificationText.text = __availableSDs.ToString();
				}else{
					notificationText.text = String.Empty;
				}
			}

			if(notificationObject!=null){
				if(__notificationActive){
					// SetActive is only called when the state actually changes.
					if(!notificationObject.activeInHierarchy) notificationObject.SetActive(true);
				}else{
					if(notificationObject.activeInHierarchy) notificationObject.SetActive(false);
				}
			}
		}

	}
}
