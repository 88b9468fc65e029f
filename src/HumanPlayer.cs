using ELVABEX;

/// <summary>
/// The player at the mouse and keyboard. Its turn hands input back: the enemy-turn flag is cleared
/// and the grid waits for a click.
/// </summary>
public class HumanPlayer : Player
{
    public override void Play(CellGrid cellGrid, object playTrigger = null)
    {
        // Cleared first, so the marks left from the enemy turn are taken off the board.
        GameManager.Instance.IsEnemyTurn = false;
        cellGrid.CellGridState = new CellGridStateWaitingForInput(cellGrid);
    }
}
