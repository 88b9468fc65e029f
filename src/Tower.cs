using UnityEngine;

/// <summary>
/// Marks a unit that shoots from a tower: it keeps its own rotation, never moves on its own and
/// launches projectiles from TowerHeight above its position.
/// </summary>
public class Tower : MonoBehaviour
{
    public Vector3 TowerHeight;
}
