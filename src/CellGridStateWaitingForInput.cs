using ELVABEX;
using TigerForge;

/// <summary>
/// Nothing is selected. Entering it drops a pending attack; heroes select themselves when clicked,
/// other units of the human player are selected here.
/// </summary>
public class CellGridStateWaitingForInput : CellGridState
{
    public CellGridStateWaitingForInput(CellGrid cellGrid) : base(cellGrid)
    {
    }

    public override void OnStateEnter()
    {
        base.OnStateEnter();
        if (InputManager.Instance.ForceAttackMode)
        {
            InputManager.Instance.ForceAttackMode = false;
            EventManager.EmitEvent("CancelAttack");
        }
    }

    public override void OnUnitClicked(Unit unit)
    {
        Player player = _cellGrid.CurrentPlayer;
        if (player is HumanPlayer && unit.PlayerNumber == player.PlayerNumber
            && !InputManager.Instance.ForceAttackMode)
            _cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, unit);
    }
}
