/*
 * Schedules its own GameObject for destruction after DestroyTime seconds. It then shifts itself by
 * Offset plus a random jitter within ±RandomizeIntensity on each axis.
 */
using UnityEngine;

// Destroys a single gameObject after X seconds

public class FloatingText : MonoBehaviour
{
    public float DestroyTime = 3f;
    public Vector3 RandomizeIntensity = new Vector3(0.5f, 0, 0);
    public Vector3 Offset = new Vector3(0, 2, 0);

    void Start()
    {

        Destroy(gameObject, DestroyTime);

        transform.localPosition += Offset;
        // With the default intensity only x is jittered, by up to ±0.5.
        transform.localPosition += new Vector3(Random.Range(-RandomizeIntensity.x, RandomizeIntensity.x), Random.Range(-RandomizeIntensity.y, RandomizeIntensity.y), Random.Range(-RandomizeIntensity.z, RandomizeIntensity.z));
    }

}
