/*
 * Spawns a water bucket when the player acts on the well, limited by a three-second cooldown. An
 * early press plays a failure sound instead.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class WaterWell : MonoBehaviour
{
    public GameObject waterBucketPrefab;
    public Transform spawnPosition;

    private float spawnInterval = 3;

    private float lastSpawnTime;

    AudioSource audioSource;

    public AudioClip sfxWater;
    public AudioClip sfxNoWater;

    void Start()
    {
        // Backdating by one interval lets the first press succeed as soon as time has advanced
        // past Start.
        lastSpawnTime = Time.time - spawnInterval;
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        
    }


    internal void SpawnWater()
    {
        // The comparison is strict, so a press exactly three seconds after the last spawn still
        // fails.
        if (lastSpawnTime + spawnInterval < Time.time)
        {
            audioSource.PlayOneShot(sfxWater);
            Instantiate(waterBucketPrefab, spawnPosition.position, Quaternion.identity);
            lastSpawnTime = Time.time;
        } else
        {
            audioSource.PlayOneShot(sfxNoWater);
        }
    }
}
