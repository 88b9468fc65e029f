/// <summary>
/// Applying this state runs the unit's MarkAsReachableEnemy, the mark for an enemy in reach.
/// </summary>
public class UnitStateMarkedAsReachableEnemy : UnitState
{
    public UnitStateMarkedAsReachableEnemy(Unit unit) : base(unit)
    {
    }

    public override void Apply()
    {
        _unit.MarkAsReachableEnemy();
    }
}
