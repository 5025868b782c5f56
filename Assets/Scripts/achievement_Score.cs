/*
 * Tracks a score for the achievement. Amounts can be added, which the coroutine applies once a
 * second, or an absolute value can be set, which is applied at once. Progress is only ever raised,
 * never lowered.
 */
using UnityEngine;
using System.Collections;

public class achievement_Score : ingameAchievement {

	public static achievement_Score instance;
	
	public int trackedValue;
	// Use this for initialization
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
	/// Returns false and drops the amount while no instance exists.
	/// </summary>
	public static bool static_addAchievementValue(int cnt){
		if(instance!=null){
			instance.addAchievementValue(cnt);
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Unlike the add path, this applies the value at once instead of waiting for the next tick.
	/// Example: progress 40 and value 30 leaves progress at 40, while value 55 sets it to 55.
	/// </summary>
	public static bool static_setAchievementValue(int absoluteValue){
		if(instance!=null){
			instance.trackedValue=absoluteValue;
			if(instance.trackedValue>instance.__actualAchievementProgress){
				instance.setProgress(instance.trackedValue);
			}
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
