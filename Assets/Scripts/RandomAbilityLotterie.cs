using UnityEngine;
using System.Collections;

/// <summary>
/// After a lottery lands on an owned character, unlocks one of the abilities at random.
/// </summary>
public class RandomAbilityLotterie : MonoBehaviour
{
	public static RandomAbilityLotterie instance;
	public bool __abilityRandomActive;

	public xpLevelAbilityButtonManager buttonManager;

	void Awake ()
	{
		instance = this;
	}

	void OnDestroy ()
	{
		instance = null;
	}

	public void runRadomAbilityEnable ()
	{
		string key = xpLevelingExecuter.abilityKeys[Random.Range(0, xpLevelingExecuter.abilityKeys.Length)];
		// An ability that is owned already is a failure.
		bool success = !SecurePlayerPrefs.GetBool(key, true);
		if (success)
		{
			SecurePlayerPrefs.SetBool(key, true, true);
		}
		buttonManager.__randomAbilityUnlockSuccessfull = success;
		__abilityRandomActive = false;
	}
}
