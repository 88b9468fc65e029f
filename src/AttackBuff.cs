/// <summary>
/// AttackBuff shifts AttackFactor by a fixed amount. For example, factor 2 on 3 gives 5 on Apply
/// and 3 again on Undo.
/// </summary>
public class AttackBuff : Buff
{
    private int _factor;

    public AttackBuff(int duration, int factor)
    {
        this.Duration = duration;
        this._factor = factor;
    }

    public int Duration { get; set; }

    public void Apply(Unit unit)
    {
        unit.AttackFactor = unit.AttackFactor + _factor;
    }

    public void Undo(Unit unit)
    {
        unit.AttackFactor = unit.AttackFactor - _factor;
    }

    public Buff Clone()
    {
        return new AttackBuff(this.Duration, this._factor);
    }
}
