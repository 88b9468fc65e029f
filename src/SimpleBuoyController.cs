/*
 * Each frame, in edit mode as well, places this object on the water. Its position in water-local
 * space, with the height set to zero, goes to GetLocalVertexPosition, and the result is converted
 * back to world space.
 */
using UnityEngine;
using Pinwheel.Poseidon;

[ExecuteInEditMode]
public class SimpleBuoyController : MonoBehaviour
{
    
    public Pinwheel.Poseidon.PWater water;

    public bool applyRipple;

    public void Update()
    {
        if(water == null)
        {
            return;
        }

        Vector3 p = water.transform.InverseTransformPoint(transform.position);
        p.y = 0;
        p = water.GetLocalVertexPosition(p, applyRipple);
        Vector3 wp = water.transform.TransformPoint(p);

        transform.position = wp;
    }
}
