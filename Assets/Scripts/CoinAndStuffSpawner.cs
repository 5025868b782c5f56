/*
 * Periodically drops a random pickup prefab at a random grid-snapped point. A coroutine waits
 * timeToFirstSpawn, then repeats forever: draw a delay between min and max, try one spawn, wait
 * that delay. Each attempt picks one spawn range and draws each axis between its start and stop
 * transforms. It snaps the point through pM.quantisize and spawns only if pM reports the point
 * free, then blocks it. An occupied point skips that attempt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinAndStuffSpawner : MonoBehaviour {
    public GameObject[] objectsToSpawn;

    public float timeToFirstSpawn = 2f;
    public float minTimeBetweenSpawn = 5f;
    public float maxTimeBetweenSpawn = 10f;
    [System.Serializable]
    public struct spawnRange
    {
        public Transform start;
        public Transform stop;
    }

    public positionMap pM;
    public spawnRange[] spawnRanges;
    float rndTime;


	// Use this for initialization
	void Start () {
        StartCoroutine(randomCycle());
    }

    IEnumerator randomCycle()
    {
        yield return new WaitForSeconds(timeToFirstSpawn);
        while (true)
        {
            // With the defaults 5 and 10, attempts come 5 to 10 seconds apart.
            rndTime = Random.Range(minTimeBetweenSpawn, maxTimeBetweenSpawn);
            spawn();
            yield return new WaitForSeconds(rndTime);
        }
    }
    public void spawn()
    {
        // This is checked on each attempt: during game over the loop keeps ticking but spawns
        // nothing.
        if (!Gameovermanager.gameover)
        {

            if (spawnRanges != null && spawnRanges.Length > 0)
            {
                int which = Random.Range(0, spawnRanges.Length);

                Vector3 newRndPosition;

                newRndPosition.x = Random.Range(spawnRanges[which].start.position.x, spawnRanges[which].stop.position.x);
                newRndPosition.y = Random.Range(spawnRanges[which].start.position.y, spawnRanges[which].stop.position.y);
                newRndPosition.z = Random.Range(spawnRanges[which].start.position.z, spawnRanges[which].stop.position.z);

                newRndPosition = pM.quantisize(newRndPosition);

                if (pM.isFreePosition(newRndPosition))
                {
                    int whichObject = Random.Range(0, objectsToSpawn.Length);
                    GameObject tmp = Instantiate(objectsToSpawn[whichObject]);
                    tmp.transform.position = newRndPosition;
                    pM.blockPosition(newRndPosition);
                }
            }
            else
            {
                Debug.LogError("For spawning, spawnranges are needed!");
            }

        }


    }

}
