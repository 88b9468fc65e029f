// Stands in for the fog-of-war asset's FogOfWarScript: a camera component that is only enabled.
using UnityEngine;

public class FogOfWarScript : MonoBehaviour
{
}
