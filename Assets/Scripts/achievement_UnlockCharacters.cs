/*
 * Mirrors the stored "snakeCount" value into the achievement. Once a second it reads that value
 * and raises the base progress only when the count is higher than the progress.
 */
using UnityEngine;
using System.Collections;

public class achievement_UnlockCharacters : ingameAchievement {

	public static achievement_UnlockCharacters instance;
	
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
	/// Returns false and drops the amount while no instance has awoken.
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
			// Reading replaces trackedValue each tick, so anything added through
			// addAchievementValue is overwritten on the next read.
			trackedValue = SecurePlayerPrefs.GetInt("snakeCount", true);
			if(trackedValue>__actualAchievementProgress){
				setProgress(trackedValue);
			}
		}
	}
}
