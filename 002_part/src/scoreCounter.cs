using UnityEngine;
using System.Collections;

public class scoreCounter : MonoBehaviour
{
	public static scoreCounter instance;

	public void addScore (float points) { }
	public void increaseScoreMultiplier (float f) { }
	public void setLevelProgressMultiplier (float f) { }
	public void setLevelDifficultyMultiplier (float f) { }
}
