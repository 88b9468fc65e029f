// Stands in for the RTS camera asset's RTS_Camera: the camera neither follows a target nor moves.
using UnityEngine;

namespace RTS_Cam
{
    public class RTS_Camera : MonoBehaviour
    {
        public void SetTarget(Transform target)
        {
        }

        public void ResetTarget()
        {
        }
    }
}
