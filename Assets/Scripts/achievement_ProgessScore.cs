/*
 * Mirrors the stored "progressScore" value into the achievement. Once a second it reads that value
 * and raises the base progress if it is higher.
 */
using UnityEngine;
using System.Collections;

public class achievement_ProgessScore : ingameAchievement {

	public static achievement_ProgessScore instance;
	
	public int trackedValue;
	
	void Awake(){
		instance = this;
		init();
		StartCoroutine(cyclicTest());
		trackedValue = __actualAchievementProgress;
	}
	
	public void addAchievementValue(int cnt){
		trackedValue = trackedValue + cnt;
	}
	
	/// <summary>
	/// Returns false when no instance has awoken, and the amount is then dropped.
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
			// This read replaces trackedValue each tick, so amounts added through
			// addAchievementValue last only until the next read.
			trackedValue = SecurePlayerPrefs.GetInt("progressScore", true);
			if(trackedValue>__actualAchievementProgress){
				setProgress(trackedValue);
			}
		}
	}
}
