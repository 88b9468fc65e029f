using UnityEngine;

/// <summary>
/// Marks the outline child of a hex cell, whose images show the cell's marks.
/// </summary>
public class HexagonOutline : MonoBehaviour
{
}
