/// <summary>
/// Applying this state runs the unit's UnMark, the state with no mark shown.
/// </summary>
public class UnitStateNormal : UnitState
{
    public UnitStateNormal(Unit unit) : base(unit)
    {
    }

    public override void Apply()
    {
        _unit.UnMark();
    }
}
