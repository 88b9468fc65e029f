using System;
using System.Collections.Generic;
using ELVABEX;
using UnityEngine;

/// <summary>
/// A cell of the battle grid. It records what stands on it and its terrain, and reports mouse
/// clicks and hovers to the grid through its events.
/// </summary>
public abstract class Cell : MonoBehaviour
{
    public event EventHandler CellClicked;
    public event EventHandler CellHighlighted;
    public event EventHandler CellDehighlighted;

    [HideInInspector]
    public bool IsTaken;
    [HideInInspector]
    public GameObject UnitOnCell;
    /// <summary>
    /// The cost of entering this cell.
    /// </summary>
    public int MovementCost = 1;
    public CellType cellType;
    public CellPosType PosType;
    [HideInInspector]
    public GroundEffectType groundEffectType;
    public bool isPermanantTaken;
    public bool IsAttackBlockable;
    public bool IsTrap;
    public bool IsTakenByGoalTarget;
    [HideInInspector]
    public bool IsUnitSpawn;
    [HideInInspector]
    public bool IsGroundSpawn;
    [HideInInspector]
    public bool IsAboutToSpawn;
    [HideInInspector]
    public GameObject BurnEffectGO;

    /// <summary>
    /// Frees the cell of its occupant and of the occupant's blocking. Terrain, ground effects and
    /// isPermanantTaken stay as they are.
    /// </summary>
    public void ClearCellStatus()
    {
        IsTaken = false;
        UnitOnCell = null;
        IsAttackBlockable = false;
    }

    /// <summary>
    /// Distance in cell steps: 0 for this cell, 1 for a neighbour.
    /// </summary>
    public abstract int GetDistance(Cell other);

    /// <summary>
    /// Cells of the list at distance dist from this one; with onlyRing false, every cell from 1 to
    /// dist steps away. This cell is never in the result, and a dist below 1 counts as 1.
    /// </summary>
    public abstract List<Cell> GetNeighbours(List<Cell> cells, int dist = 1, bool onlyRing = true);

    public abstract Vector3 GetCellDimensions();

    public abstract void MarkAsReachable();
    public abstract void MarkAsFirstMoveReachable();
    public abstract void MarkAsPath();
    public abstract void MarkAsPushAwayHighlighted(bool doShow);
    public abstract void MarkAsHighlighted();
    public abstract void UnMark();

    public virtual void OnMouseDown()
    {
        if (CellClicked != null)
            CellClicked(this, new EventArgs());
    }

    public virtual void OnMouseEnter()
    {
        if (CellHighlighted != null)
            CellHighlighted(this, new EventArgs());
    }

    public virtual void OnMouseExit()
    {
        if (CellDehighlighted != null)
            CellDehighlighted(this, new EventArgs());
    }
}
