/// <summary>
/// Applying this state runs the unit's MarkAsSelected, the mark for the selected unit.
/// </summary>
public class UnitStateMarkedAsSelected : UnitState
{
    public UnitStateMarkedAsSelected(Unit unit) : base(unit)
    {
    }

    public override void Apply()
    {
        _unit.MarkAsSelected();
    }
}
