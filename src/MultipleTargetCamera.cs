/*
 * Each LateUpdate, moves the camera by SmoothDamp toward the centre of all targets plus Offset,
 * then turns it to look at that centre.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultipleTargetCamera : MonoBehaviour
{
    public List<Transform> Targets;
    public Vector3 Offset;
    public float smoothTime = .5f;

    private Vector3 velocity;

    private void LateUpdate()
    {
        if (Targets.Count == 0)
        {
            return;
        }

        var centrePoint = GetCentrePosition();
        var newPosition = centrePoint + Offset;
        this.transform.position = Vector3.SmoothDamp(this.transform.position, newPosition, ref velocity, smoothTime);
        this.transform.LookAt(centrePoint);
    }

    private Vector3 GetCentrePosition()
    {
        if (Targets.Count == 0)
        {
            return Targets[0].position;
        }
        // The bounds start as a point at the first target and grow to include each one. Targets at
        // x 0 and x 10 give a centre at x 5.
        var bounds = new Bounds(Targets[0].position, Vector3.zero);
        for (int i = 0; i < Targets.Count; i++)
        {
            bounds.Encapsulate(Targets[i].position);
        }
        return bounds.center;
    }
}
