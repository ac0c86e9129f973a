/*
 * Spawns copies of a prefab at random points within spawnRadius, keeping at most five alive at
 * once. A destroyed instance leaves its slot null, so the slot can be refilled.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{

    public GameObject toSpawnPrefab;

    GameObject[] objectArray = new GameObject[5];

    public float spawnInterval;

    public float spawnRadius;

    float lastSpawn;

    void Start()
    {
        // Starting at -3 lets the first spawn happen on the first frame whenever spawnInterval is
        // under 3.
        lastSpawn = -3;
    }

    void Update()
    {
        if (lastSpawn + spawnInterval < Time.time)
        {
            // The timer resets even when all five slots are full, so a freed slot waits for the
            // next interval.
            lastSpawn = Time.time;

            for (int i = 0; i < objectArray.Length; i++)
            {
                if (objectArray[i] == null)
                {
                    objectArray[i] = Instantiate(toSpawnPrefab, (Vector2)transform.position + Random.insideUnitCircle * spawnRadius, Quaternion.identity);
                    return;
                }
            }
        }
    }
}
