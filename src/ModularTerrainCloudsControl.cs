/*
 * Drifts this object each frame along its local X and Z axes at the set speeds per second. It
 * never moves along Y.
 */
using UnityEngine;
public class ModularTerrainCloudsControl : MonoBehaviour
{

    [Range(-10.0f,10.0f)]
    public float cloudsMoveSpeed_x = 0.0f;
    [Range(-10.0f, 10.0f)]
    public float cloudsMoveSpeed_z = 0.0f;
    // Update is called once per frame
    void Update()
    {
        gameObject.transform.Translate(cloudsMoveSpeed_x * Time.deltaTime, 0, cloudsMoveSpeed_z * Time.deltaTime);
    }
}
