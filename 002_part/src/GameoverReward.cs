using UnityEngine;
using System.Collections;

public class GameoverReward : MonoBehaviour
{
	public void testForReward () { }
}
