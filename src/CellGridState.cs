/// <summary>
/// The grid's input state. The grid hands it unit and cell clicks and cell hovers; setting
/// CellGrid.CellGridState exits the old state and enters the new one.
/// </summary>
public abstract class CellGridState
{
    protected CellGrid _cellGrid;

    protected CellGridState(CellGrid cellGrid)
    {
        _cellGrid = cellGrid;
    }

    public virtual void OnUnitClicked(Unit unit)
    {
    }

    public virtual void OnCellClicked(Cell cell)
    {
    }

    /// <summary>
    /// A hovered cell shows its terrain description.
    /// </summary>
    public virtual void OnCellSelected(Cell cell)
    {
        cell.MarkAsHighlighted();
    }

    public virtual void OnCellDeselected(Cell cell)
    {
        cell.UnMark();
    }

    /// <summary>
    /// Every state starts from an unmarked board.
    /// </summary>
    public virtual void OnStateEnter()
    {
        foreach (Cell cell in _cellGrid.Cells)
        {
            cell.UnMark();
        }
    }

    public virtual void OnStateExit()
    {
    }
}
