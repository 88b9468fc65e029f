/*
 * Rotates this object each frame about its X and Y axes by the set speeds, in degrees per second.
 */
using UnityEngine;
public class ModularTerrainSunControl : MonoBehaviour
{
    [Range(-10.0f, 10.0f)]
    public float sunRotationSpeed_x = 0.0f;
    [Range(-10.0f, 10.0f)]
    public float sunRotationSpeed_y = 0.0f;

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.Rotate(sunRotationSpeed_x * Time.deltaTime, sunRotationSpeed_y * Time.deltaTime, 0);
    }
}
