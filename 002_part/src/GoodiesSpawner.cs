using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps maxFood food objects in the level, each spawned on a free random cell of a spawn range.
/// </summary>
public class GoodiesSpawner : MonoBehaviour
{
	public int maxFood = 3;
	public GameObject food;
	public positionMap pM;
	public CoinAndStuffSpawner.spawnRange[] spawnRanges;

	/// <summary>
	/// At most one a frame: a new food counts itself in its Start, on the next frame.
	/// </summary>
	void Update ()
	{
		if (foodCounter.Count < maxFood)
		{
			spawn();
		}
	}

	public void spawn ()
	{
		int which = Random.Range(0, spawnRanges.Length);

		Vector3 newRndPosition;
		newRndPosition.x = Random.Range(spawnRanges[which].start.position.x, spawnRanges[which].stop.position.x);
		newRndPosition.y = Random.Range(spawnRanges[which].start.position.y, spawnRanges[which].stop.position.y);
		newRndPosition.z = Random.Range(spawnRanges[which].start.position.z, spawnRanges[which].stop.position.z);
		newRndPosition = pM.quantisize(newRndPosition);

		// A taken cell means nothing spawns this frame; the next frame tries another.
		if (pM.isFreePosition(newRndPosition))
		{
			GameObject tmp = Instantiate(food);
			tmp.transform.position = newRndPosition;
			pM.blockPosition(newRndPosition);
		}
	}
}
