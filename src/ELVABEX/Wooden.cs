using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// Marks a wooden obstacle that fire can burn; it sits beside an ExplosionObstacle.
    /// </summary>
    public class Wooden : MonoBehaviour
    {
    }
}
