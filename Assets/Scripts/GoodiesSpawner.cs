using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps maxFood food objects in the level. foodPlacer, a CoinAndStuffSpawner holding the food and
/// switched off so that it has no timed spawns of its own, places each on a free random cell.
/// </summary>
public class GoodiesSpawner : MonoBehaviour
{
	public int maxFood = 3;
	public CoinAndStuffSpawner foodPlacer;

	/// <summary>
	/// At most one a frame: a new food counts itself in its Start, on the next frame.
	/// </summary>
	void Update ()
	{
		if (foodCounter.Count < maxFood)
		{
			foodPlacer.spawn();
		}
	}
}
