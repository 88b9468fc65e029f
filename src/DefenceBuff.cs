/// <summary>
/// DefenceBuff shifts DefenceFactor by a fixed amount; a negative factor weakens the defence.
/// </summary>
public class DefenceBuff : Buff
{
    private int _factor;

    public DefenceBuff(int duration, int factor)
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
        return new DefenceBuff(this.Duration, this._factor);
    }
}
