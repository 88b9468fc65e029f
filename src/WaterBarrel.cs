using UnityEngine;

/// <summary>
/// Marks an explosive barrel that spills water, like OilBarrel for oil.
/// </summary>
public class WaterBarrel : MonoBehaviour
{
}
