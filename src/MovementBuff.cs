/*
 * A buff that adds a fixed factor to a unit's MovementPoints on Apply and subtracts it on Undo;
 * Clone copies both duration and factor.
 */
using UnityEngine;

public class MovementBuff : Buff
{
    private int _factor;

    public MovementBuff(int duration, int factor)
    {
        this.Duration = duration;
        this._factor = factor;
    }

    public int Duration { get; set; }


    public void Apply(Unit unit)
    {
        unit.MovementPoints = unit.MovementPoints + _factor;
    }

    public void Undo(Unit unit)
    {
        unit.MovementPoints = unit.MovementPoints - _factor;
    }

    public Buff Clone()
    {
        return new MovementBuff(this.Duration, this._factor);
    }

}
