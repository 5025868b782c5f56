using UnityEngine;
using System.Collections;

public class RandomAbilityLotterie : MonoBehaviour
{
	public static RandomAbilityLotterie instance;
	public bool __abilityRandomActive;

	public void runRadomAbilityEnable () { }
}
