using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// Marks the avatar Image inside a hero action button, so the button can tint it.
    /// </summary>
    public class HeroImage : MonoBehaviour
    {
    }
}
