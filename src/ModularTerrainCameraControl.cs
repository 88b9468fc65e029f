/*
 * Moves this object each frame by per-axis speeds in units per second, along its local axes. The
 * Inspector limits each speed to the range -100 to 100.
 */
using UnityEngine;
public class ModularTerrainCameraControl : MonoBehaviour
{
    [Range(-100.0f, 100.0f)]
    public float cameraMoveSpeed_x = 0.0f;
    [Range(-100.0f, 100.0f)]
    public float cameraMoveSpeed_y = 0.0f;
    [Range(-100.0f, 100.0f)]
    public float cameraMoveSpeed_z = 0.0f;
    // Update is called once per frame
    void Update()
    {
        gameObject.transform.Translate(cameraMoveSpeed_x * Time.deltaTime, cameraMoveSpeed_y * Time.deltaTime, cameraMoveSpeed_z * Time.deltaTime);
    }
}
