using UnityEngine;

/// <summary>
/// Marks an explosive barrel that spills acid, like OilBarrel for oil.
/// </summary>
public class AcidBarrel : MonoBehaviour
{
}
