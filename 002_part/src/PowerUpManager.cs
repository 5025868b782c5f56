using UnityEngine;
using System.Collections;

public class PowerUpManager : MonoBehaviour
{
	public static bool isSlow;
	public static bool isDiet;
	public static bool isGluttony;
	public static bool isGluttonyAbility;
	public static float PointMultiplierFactor = 1f;

	public static void setAbilityGluttony (float duration) { }
	public static void setPointAbilityMultiplier (float factor, float duration) { }
}
