using System.Collections.Generic;
using ELVABEX;
using TigerForge;
using UnityEngine;

/// <summary>
/// A unit of the human player is selected. Its reachable cells are marked and the enemies it can
/// attack are shown; hovering a reachable cell previews the path. A click moves the unit, attacks,
/// casts the hero's spell or switches to another unit.
/// </summary>
public class CellGridStateUnitSelected : CellGridState
{
    private Unit _unit;
    private bool _isSelected;
    private HashSet<Cell> _pathsInRange = new HashSet<Cell>();
    private List<Unit> _unitsInRange = new List<Unit>();

    public CellGridStateUnitSelected(CellGrid cellGrid, Unit unit) : base(cellGrid)
    {
        _unit = unit;
    }

    public override void OnStateEnter()
    {
        base.OnStateEnter();
        _unit.OnUnitSelected();
        // A hero refuses selection during the enemy turn and the turn banner; the state then
        // stays idle.
        _isSelected = _unit.UnitState is UnitStateMarkedAsSelected;
        if (!_isSelected)
            return;

        _pathsInRange = _unit.GetAvailableDestinations(_cellGrid.Cells);
        foreach (Cell cell in _pathsInRange)
        {
            cell.MarkAsReachable();
        }
        if (_unit.ActionPoints <= 0)
            return;
        foreach (Unit unit in _cellGrid.Units)
        {
            if (unit == null || unit.IsDead || unit.Cell == null || IsFriend(unit))
                continue;
            if (_unit.IsUnitAttackable(unit, _unit.Cell))
            {
                unit.SetState(new UnitStateMarkedAsReachableEnemy(unit));
                _unitsInRange.Add(unit);
            }
        }
    }

    public override void OnStateExit()
    {
        GuiController.Instance.HidePathLine();
        GuiController.Instance.HideXRayHeroAvatar();
        if (!_isSelected)
            return;
        // A unit whose turn ended or whose attack finished it keeps that state.
        if (_unit.UnitState is UnitStateMarkedAsSelected)
        {
            _unit.OnUnitDeselected();
            if (_unit.ActionPoints == 0)
                _unit.SetState(new UnitStateMarkedAsFinished(_unit));
        }
        foreach (Unit unit in _unitsInRange)
        {
            if (unit != null && unit.UnitState is UnitStateMarkedAsReachableEnemy)
                unit.SetState(new UnitStateNormal(unit));
        }
    }

    public override void OnCellSelected(Cell cell)
    {
        base.OnCellSelected(cell);
        if (!_isSelected)
            return;
        Hero hero = _unit as Hero;
        if (hero != null && InputManager.Instance.IsMagicMode)
        {
            hero.MagicTargetCell = cell;
            hero.ShowMagicIndicator();
            return;
        }
        if (!_pathsInRange.Contains(cell) || InputManager.Instance.ForceAttackMode)
            return;

        // The path runs from the cell back to the unit, so the line starts at the destination.
        List<Transform> points = new List<Transform>();
        foreach (Cell step in _unit.FindPath(_cellGrid.Cells, cell))
        {
            step.MarkAsPath();
            points.Add(step.transform);
        }
        points.Add(_unit.Cell.transform);
        GuiController.Instance.ShowPathLine(_unit, points);
        GuiController.Instance.ShowXRayHeroAvatar(_unit, cell);
    }

    public override void OnCellDeselected(Cell cell)
    {
        base.OnCellDeselected(cell);
        if (!_isSelected)
            return;
        if (_pathsInRange.Contains(cell))
            cell.MarkAsReachable();
        GuiController.Instance.HidePathLine();
        GuiController.Instance.HideXRayHeroAvatar();
    }

    public override void OnCellClicked(Cell cell)
    {
        if (!_isSelected)
            return;
        Hero hero = _unit as Hero;
        if (hero != null && InputManager.Instance.IsMagicMode)
        {
            hero.MagicTargetCell = cell;
            hero.UseMagic();
            return;
        }
        if (hero != null && InputManager.Instance.ForceAttackMode && hero.IsUnitAttackable(cell))
        {
            hero.AttackGround(cell);
            FinishAttack();
            return;
        }
        if (_pathsInRange.Contains(cell) && !InputManager.Instance.ForceAttackMode)
        {
            List<Cell> path = _unit.FindPath(_cellGrid.Cells, cell);
            _cellGrid.CellGridState = new CellGridStateWaitingForInput(_cellGrid);
            // The walk ends in OnDoPathComplete, which selects the unit again.
            _unit.Move(cell, path);
            return;
        }
        _cellGrid.CellGridState = new CellGridStateWaitingForInput(_cellGrid);
    }

    public override void OnUnitClicked(Unit unit)
    {
        if (!_isSelected || unit == _unit)
            return;
        Hero hero = _unit as Hero;
        if (hero != null && InputManager.Instance.IsMagicMode)
        {
            hero.MagicTargetCell = unit.Cell;
            hero.UseMagic();
            return;
        }
        if (IsFriend(unit))
        {
            if (unit.PlayerNumber == _unit.PlayerNumber && !InputManager.Instance.ForceAttackMode)
                _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, unit);
            return;
        }
        // Checked here as well as in DealDamage, because a hero's relic bookkeeping runs before
        // the base checks.
        if (unit.IsDead || unit.Cell == null || _unit.isMoving || _unit.ActionPoints <= 0
            || !_unit.IsUnitAttackable(unit, _unit.Cell))
            return;
        _unit.DealDamage(unit);
        FinishAttack();
    }

    /// <summary>
    /// An attack ends attack mode. A unit with actions left stays selected, with its marks
    /// refreshed.
    /// </summary>
    private void FinishAttack()
    {
        InputManager.Instance.ForceAttackMode = false;
        EventManager.EmitEvent("CancelAttack");
        if (_unit.ActionPoints > 0)
            _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, _unit);
        else
            _cellGrid.CellGridState = new CellGridStateWaitingForInput(_cellGrid);
    }

    /// <summary>
    /// Players 0 and 2 are allies, as in GuiController.DisplayHeroAttackRange.
    /// </summary>
    private bool IsFriend(Unit unit)
    {
        int a = unit.PlayerNumber;
        int b = _unit.PlayerNumber;
        return a == b || (a == 0 && b == 2) || (a == 2 && b == 0);
    }
}
