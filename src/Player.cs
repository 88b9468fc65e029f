using UnityEngine;

/// <summary>
/// A side in the battle. The grid finds every Player in the scene, orders them by PlayerNumber and
/// calls Play when the player's turn begins; the player ends it with CellGrid.EndTurn.
/// </summary>
public abstract class Player : MonoBehaviour
{
    public int PlayerNumber;

    /// <summary>
    /// playTrigger is whatever ended the previous turn.
    /// </summary>
    public abstract void Play(CellGrid cellGrid, object playTrigger = null);
}
