/// <summary>
/// Applying this state runs the unit's MarkAsFinished, the mark for a finished unit.
/// </summary>
public class UnitStateMarkedAsFinished : UnitState
{
    public UnitStateMarkedAsFinished(Unit unit) : base(unit)
    {
    }

    public override void Apply()
    {
        _unit.MarkAsFinished();
    }
}
