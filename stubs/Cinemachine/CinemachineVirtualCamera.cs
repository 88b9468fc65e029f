// Stands in for Cinemachine's CinemachineVirtualCamera: src only declares a field of it.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
    }
}
