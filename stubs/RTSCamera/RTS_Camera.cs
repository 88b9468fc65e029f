// Stands in for the RTS camera asset's RTS_Camera: the followed target is held; the camera does not move.
using UnityEngine;

namespace RTS_Cam
{
    public class RTS_Camera : MonoBehaviour
    {
        private Transform targetFollow;

        public void SetTarget(Transform target)
        {
            targetFollow = target;
        }

        public void ResetTarget()
        {
            targetFollow = null;
        }
    }
}
