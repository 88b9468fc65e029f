/// <summary>
/// Applying this state runs the unit's MarkAsFriendly, the mark for a friendly unit.
/// </summary>
public class UnitStateMarkedAsFriendly : UnitState
{
    public UnitStateMarkedAsFriendly(Unit unit) : base(unit)
    {
    }

    public override void Apply()
    {
        _unit.MarkAsFriendly();
    }
}
