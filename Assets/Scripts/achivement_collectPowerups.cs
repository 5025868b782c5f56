/*
 * Counts collected power-ups added through the static entry point. Once a second it raises the
 * base progress if the total has grown past it.
 */
using UnityEngine;
using System.Collections;

public class achivement_collectPowerups : ingameAchievement {

	
	public static achivement_collectPowerups instance;
	
	public int trackedValue;
	void Awake(){
		instance = this;
		init();
		StartCoroutine(cyclicTest());
		// Starts from the saved progress that init loaded.
		trackedValue = __actualAchievementProgress;
	}
	
	public void addAchievementValue(int cnt){
		trackedValue = trackedValue + cnt;
	}
	
	/// <summary>
	/// Returns false and drops the count while no instance has awoken.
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
