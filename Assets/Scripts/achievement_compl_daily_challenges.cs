/*
 * Counts completed daily challenges added through the static entry point. A coroutine raises the
 * base progress once a second whenever the total exceeds it.
 */
using UnityEngine;
using System.Collections;

public class achievement_compl_daily_challenges : ingameAchievement {

	public static achievement_compl_daily_challenges instance;

	public int trackedValue;
	void Awake(){
		instance = this;
		init();
		StartCoroutine(cyclicTest());
		// Starts from the progress loaded by init.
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
