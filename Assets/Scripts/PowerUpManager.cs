using UnityEngine;
using System.Collections;

/// <summary>
/// The power-up state others read. A pickup (tag PowerUp) carries one with its kind and duration and
/// applies it when the head touches it; the level's own one (kind none) starts the level clean and
/// ends each state when its game time is up.
/// </summary>
public class PowerUpManager : MonoBehaviour
{
	public enum powerUpKind { none, slow, diet, gluttony, pointMultiplier }

	public static bool isSlow;
	public static bool isDiet;
	public static bool isGluttony;
	public static bool isGluttonyAbility;
	public static float PointMultiplierFactor = 1f;

	public powerUpKind kind;
	public float duration = 10f;
	public float pointMultiplier = 2f;

	private static float slowEnd;
	private static float gluttonyEnd;
	private static float gluttonyAbilityEnd;
	private static float pointMultiplierEnd;

	void Awake ()
	{
		if (kind == powerUpKind.none)
		{
			isSlow = false;
			isDiet = false;
			isGluttony = false;
			isGluttonyAbility = false;
			PointMultiplierFactor = 1f;
		}
	}

	void Update ()
	{
		if (kind != powerUpKind.none) return;
		if (isSlow && Time.time >= slowEnd) isSlow = false;
		if (isGluttony && Time.time >= gluttonyEnd) isGluttony = false;
		if (isGluttonyAbility && Time.time >= gluttonyAbilityEnd) isGluttonyAbility = false;
		if (PointMultiplierFactor != 1f && Time.time >= pointMultiplierEnd) PointMultiplierFactor = 1f;
	}

	void OnTriggerEnter (Collider other)
	{
		if (kind == powerUpKind.none || Gameovermanager.gameover || other.GetComponent<triggerEvents>() == null) return;
		switch (kind)
		{
			case powerUpKind.slow:
				isSlow = true;
				slowEnd = Time.time + duration;
				challenge_powerUp3diff.colSlow = true;
				break;
			case powerUpKind.diet:
				// Cleared by bodyPartManager once it has cut the body.
				isDiet = true;
				challenge_powerUp3diff.colDiet = true;
				break;
			case powerUpKind.gluttony:
				isGluttony = true;
				gluttonyEnd = Time.time + duration;
				challenge_powerUp3diff.colGlut = true;
				break;
			case powerUpKind.pointMultiplier:
				setPointAbilityMultiplier(pointMultiplier, duration);
				challenge_powerUp3diff.colPMult = true;
				break;
		}
		challenge_powerupCnt.Static_addChVal(1);
		achivement_collectPowerups.static_addAchievementValue(1);
		challenge_powerUp3diff.Static_test();
	}

	public static void setAbilityGluttony (float duration)
	{
		isGluttonyAbility = true;
		gluttonyAbilityEnd = Time.time + duration;
	}

	public static void setPointAbilityMultiplier (float factor, float duration)
	{
		PointMultiplierFactor = factor;
		pointMultiplierEnd = Time.time + duration;
	}
}
