/*
 * In Awake, optionally lines the spawn points up along x and/or z, starting from the first point's
 * coordinate and stepping by deltaX or deltaZ while keeping the other coordinates.
 */
using UnityEngine;

public class miniGameSubSpawnList : MonoBehaviour
{
    public GameObject[] spawnPoints;
    public bool arrangeInX = false;
    public bool arrangeInZ = false;
    public float deltaX = 2.0f;
    public float deltaZ = 2.0f;

    private void Awake()
    {
        if (arrangeInX)
        {
            // With a first x of 1 and deltaX 2, the points get x = 1, 3, 5 and so on. The array
            // must not be empty when an arrange flag is set.
            float posX = spawnPoints[0].transform.position.x;
            foreach( var spawnPoint in spawnPoints)
            {
                Vector3 newPos = spawnPoint.transform.position;
                newPos.x = posX;
                posX = posX + deltaX;
                spawnPoint.transform.position = newPos;
            }
        }

        if (arrangeInZ)
        {
            float posZ = spawnPoints[0].transform.position.z;
            foreach (var spawnPoint in spawnPoints)
            {
                Vector3 newPos = spawnPoint.transform.position;
                newPos.z = posZ;
                posZ = posZ + deltaZ;
                spawnPoint.transform.position = newPos;
            }
        }
    }
}
