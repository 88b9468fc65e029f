using UnityEngine;

/// <summary>
/// Marks a unit's world-space hit-point bar, so code can find it and hide it by scaling it to zero.
/// </summary>
public class HealthBar : MonoBehaviour
{
}
