/// <summary>
/// An AI player is moving: the board is unmarked and the player's clicks and hovers are ignored.
/// </summary>
public class CellGridStateAiTurn : CellGridState
{
    public CellGridStateAiTurn(CellGrid cellGrid) : base(cellGrid)
    {
    }

    public override void OnCellSelected(Cell cell)
    {
    }

    public override void OnCellDeselected(Cell cell)
    {
    }
}
