// Stands in for Pinwheel Poseidon's PWater: a flat, still water surface.
using UnityEngine;

namespace Pinwheel.Poseidon
{
    public class PWater : MonoBehaviour
    {
        public Vector3 GetLocalVertexPosition(Vector3 localPos, bool applyRipple)
        {
            return localPos;
        }
    }
}
