using UnityEngine;
using System.Collections;

/// <summary>
/// The reward offer after a round (a rewarded advert in the shipped game).
/// </summary>
public class GameoverReward : MonoBehaviour
{
	public GameObject offer;

	public void testForReward ()
	{
		if (offer != null)
		{
			offer.SetActive(true);
		}
	}
}
