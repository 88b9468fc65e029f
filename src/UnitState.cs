/// <summary>
/// The mark a unit shows. Unit.SetState hands the new state to the current one, which makes it
/// the unit's state and applies its mark.
/// </summary>
public abstract class UnitState
{
    protected Unit _unit;

    public UnitState(Unit unit)
    {
        _unit = unit;
    }

    public abstract void Apply();

    public void MakeTransition(UnitState state)
    {
        // The state is set before its mark runs, so the mark code already sees it.
        _unit.UnitState = state;
        state.Apply();
    }
}
