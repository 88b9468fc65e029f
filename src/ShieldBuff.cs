/// <summary>
/// ShieldBuff raises DefenceFactor by a large factor, such as 1000, so that no hit gets
/// through while it lasts.
/// </summary>
public class ShieldBuff : Buff
{
    private int _factor;

    public ShieldBuff(int duration, int factor)
    {
        this.Duration = duration;
        this._factor = factor;
    }

    public int Duration { get; set; }

    public void Apply(Unit unit)
    {
        unit.DefenceFactor = unit.DefenceFactor + _factor;
    }

    public void Undo(Unit unit)
    {
        unit.DefenceFactor = unit.DefenceFactor - _factor;
    }

    public Buff Clone()
    {
        return new ShieldBuff(this.Duration, this._factor);
    }
}
