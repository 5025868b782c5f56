/*
 * Base class for staged achievements. It keeps progress, the highest stage reached and the
 * unclaimed reward, saves them to SecurePlayerPrefs, and writes them to the UI. init must run
 * first because it sets the key that loading and saving use. Every progress change goes through
 * calculateProgress, which counts the stages met, adds the reward of a newly reached stage, picks
 * the next target, saves and refreshes the UI. collectReward hands out the pending reward and
 * clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ingameAchievement : MonoBehaviour {

	public int achievementStages = 5;
	public Text achievementProgressText;
	public Text achivementNameText;
	public Text nextTargetText;
	public Text rewardButtonRewardValue;
	public Slider achivementSlider;
	public Scrollbar achievementScrollbar;
	public Button collectAchievementReward;
	public int[] achievementStageTargetValues;
	public int[] achievementRewardValues;
	private string baseKey;
	public int __actualAchievementProgress;
	public int __actualAchievementLevelsReached;
	public int __LastReachedLevel;
	public int __actualRewardValue;
	public int __actualTargetValue;
	public AudioSource rewardAudio;



	public void init(){
		// The runtime subclass name gives each achievement type its own storage keys.
		baseKey = this.GetType().Name;
		loadAchievementProgress ();
		calculateProgress ();
	}

	public void increaseProgress(int value){
		__actualAchievementProgress += value;
		calculateProgress ();
	}

	public void setProgress(int value){
		__actualAchievementProgress = value;
		calculateProgress ();
	}

	public void calculateProgress(){
		__actualAchievementLevelsReached = 0;
		// Counts every target the progress meets. Example: targets {10, 50, 100} and progress 60
		// give 2.
		foreach(int sv in achievementStageTargetValues){
			if(__actualAchievementProgress>=sv){
				__actualAchievementLevelsReached++;
			}
		}

		// The reward is granted only when the stage count rises. If it jumps from 0 to 2, only the
		// stage-2 entry (index 1) is added, not the stage-1 entry.
		if(__actualAchievementLevelsReached > __LastReachedLevel){
			__LastReachedLevel = __actualAchievementLevelsReached;
			// Clamping keeps the reward index within the configured stages.
			if(__LastReachedLevel>achievementStages){
				__LastReachedLevel = achievementStages;
			}
			__actualRewardValue+= achievementRewardValues[__LastReachedLevel-1];
			if(rewardAudio!=null) rewardAudio.Play ();
		}



		// Once all stages are reached, the previous target is kept.
		if(__LastReachedLevel<achievementStages){
			__actualTargetValue = achievementStageTargetValues[__LastReachedLevel];
		}

		// The collect button is shown here but never hidden.
		if(__actualRewardValue>0 && collectAchievementReward!=null){
			collectAchievementReward.gameObject.SetActive(true);
		}

		saveAchievementProgress ();
		updateProgressUI ();




		}

	/// <summary>
	/// Returns the pending reward, zeroes it, and saves right away so it cannot be collected twice.
	/// </summary>
	public int collectReward(){
		int r = __actualRewardValue;
		__actualRewardValue = 0;
		saveAchievementProgress ();
		updateProgressUI ();

		return r;
	}

	private void updateAchievementSlider(){
		achivementSlider.maxValue = 1f;
		// Shows the fraction of stages reached. Example: 2 of 5 gives 0.4.
		achivementSlider.value = (float)(__actualAchievementLevelsReached) / (float)(achievementStages);
	}

	// Update is called once per frame
	void Update () {
		updateProgressUI ();
	}


	private void updateProgressUI(){
		nextTargetText.text = achivementNameText.text+" "+__actualTargetValue.ToString ();
		achievementProgressText.text = __actualAchievementProgress.ToString()+"/"+__actualTargetValue.ToString();
		// Example: progress 60 against target 100 sets the size to 0.6.
		achievementScrollbar.size = (float)(__actualAchievementProgress)/(float)(__actualTargetValue);
		rewardButtonRewardValue.text = __actualRewardValue.ToString ();
		updateAchievementSlider ();

		}

	private void loadAchievementProgress(){
		__actualAchievementProgress = SecurePlayerPrefs.GetInt("ia_aapr_"+baseKey, true);
		__LastReachedLevel = SecurePlayerPrefs.GetInt("ia_lrl_"+baseKey, true);
		__actualRewardValue = SecurePlayerPrefs.GetInt("ia_rwv_"+baseKey, true);
		}

	public void saveAchievementProgress(){
		SecurePlayerPrefs.SetInt("ia_aapr_"+baseKey, __actualAchievementProgress, true);
		SecurePlayerPrefs.SetInt("ia_lrl_"+baseKey, __LastReachedLevel, true);
		SecurePlayerPrefs.SetInt("ia_rwv_"+baseKey, __actualRewardValue, true);
	}
}
