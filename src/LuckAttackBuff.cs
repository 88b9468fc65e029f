/*
 * A buff that raises a unit's LuckAttackFactor by a fixed factor on Apply and lowers it by the
 * same amount on Undo, so paired calls cancel out.
 */
using UnityEngine;

public class LuckAttackBuff : Buff
{
    private int _factor;
    public LuckAttackBuff(int duration, int factor)
    {
        this.Duration = duration;
        this._factor = factor;
    }

    public int Duration { get; set; }


    public void Apply(Unit unit)
    {
        unit.LuckAttackFactor = unit.LuckAttackFactor + _factor;
    }

    public void Undo(Unit unit)
    {
        unit.LuckAttackFactor = unit.LuckAttackFactor - _factor;
    }

    public Buff Clone()
    {
        return new LuckAttackBuff(this.Duration, this._factor);
    }
}
