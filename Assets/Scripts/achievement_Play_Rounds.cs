/*
 * Adds played rounds through the static entry point. A coroutine raises the base progress once a
 * second whenever the tracked total exceeds it, and the most recently awoken instance receives the
 * calls.
 */
using UnityEngine;
using System.Collections;

public class achievement_Play_Rounds : ingameAchievement {

	public static achievement_Play_Rounds instance;
	
	public int trackedValue;
	// Use this for initialization
	void Awake(){
		instance = this;
		init();
		StartCoroutine(cyclicTest());
		// Seeded after init has loaded the saved progress.
		trackedValue = __actualAchievementProgress;
	}
	
	public void addAchievementValue(int cnt){
		trackedValue = trackedValue + cnt;
	}
	
	/// <summary>
	/// Returns false and drops the count when no instance exists.
	/// </summary>
	public static bool static_addAchievementValue(int cnt){
		if(instance!=null){
			instance.addAchievementValue(cnt);
			return true;
		}else{
			return false;
		}
	}
	
	IEnumerator cyclicTest(){
		while(true){
			yield return new WaitForSeconds (1f);
			if(trackedValue>__actualAchievementProgress){
				setProgress(trackedValue);
			}
		}
	}
}
