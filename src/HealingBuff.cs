/*
 * Heals a unit by a fixed amount each time Apply runs, capped at its total hit points; Undo does
 * nothing, and Clone copies the duration and amount.
 */
using DestroyIt;
using UnityEngine;

internal class HealingBuff : Buff
{
    private int _healingFactor;

    public HealingBuff(int duration, int healingFactor)
    {
        _healingFactor = healingFactor;
        this.Duration = duration;
    }

    public int Duration
    {
        get;
        set;
    }

    public void Apply(Unit unit)
    {
        AddHitPoints(unit, _healingFactor);
    }

    public void Undo(Unit unit)
    {

    }

    public Buff Clone()
    {
        return new HealingBuff(this.Duration, _healingFactor);
    }

    private void AddHitPoints(Unit unit, int amount)
    {
        // For example, 8 of 10 HP plus 5 gives 10.
        unit.CurrentHitPoints = Mathf.Clamp(unit.CurrentHitPoints + amount, 0, unit.TotalHitPoints);
    }
}
