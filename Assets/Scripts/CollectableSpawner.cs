/*
 * Spawns at most one collectable per run, and none once it has been unlocked. Start reads name and
 * number from the prefab's CollectableConf. If the matching key already exists, it only sets
 * __wasAlreadyUnlocked; otherwise a coroutine waits a single random delay and makes one spawn
 * attempt. The attempt picks a spawn range, draws a point between its transforms and snaps it with
 * pM. It places the prefab only if pM reports the point free, blocking it afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectableSpawner : MonoBehaviour {

	public GameObject collectableToSpawn;
	string collectableName;
	int collectableNumber;
	int maxCollectables = 5;
	public bool __wasAlreadyUnlocked;

    public positionMap pM;
	public float minTimeSpawn = 5f;
	public float maxTimeSpawn = 1000f;
    [System.Serializable]
    public struct spawnRange
    {
        public Transform start;
        public Transform stop;
    }
    public spawnRange[] spawnRanges;
    float rndTime;

	// Use this for initialization
	void Start () {
		CollectableConf coll = collectableToSpawn.GetComponent<CollectableConf>();
		if (coll != null) {
			collectableName = coll.name;
			collectableNumber = coll.number;
			maxCollectables = coll.maxCollectables;
			// Uses the same key format as CollectableConf.unlock; only the key's presence is
			// tested, not its value.
			if (!SecurePlayerPrefs.HasKey (collectableName + collectableNumber.ToString ())) {
				StartCoroutine (randomSpawn ());
			} else {
				__wasAlreadyUnlocked = true;
			}
		} else {
			Debug.LogError ("The 'CollectableConf' script of the linked collectable object is missing.");
		}
	}

    IEnumerator randomSpawn()
    {
        // With the defaults the delay lies anywhere from 5 to 1000 seconds; if the game is over or
        // the point is taken by then, this run gets no collectable, as nothing retries.
        rndTime = Random.Range(minTimeSpawn,maxTimeSpawn);
        yield return new WaitForSeconds(rndTime);
        spawn();
    }
    public void spawn()
    {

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
                    GameObject tmp = Instantiate(collectableToSpawn);
                    tmp.transform.position = newRndPosition;
                    pM.blockPosition(newRndPosition);
                    Debug.Log("Collectable spawned.");
                }

            }
            else
            {
                Debug.LogError("For spawning, spawnranges are needed!");
            }
        }


    }
}
