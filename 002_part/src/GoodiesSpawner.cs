using UnityEngine;
using System.Collections;

public class GoodiesSpawner : MonoBehaviour
{
	public int maxFood = 3;
}
