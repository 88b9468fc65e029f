/// <summary>
/// A timed change to a unit. Unit.OnTurnStart applies every buff in Unit.Buffs, then undoes and
/// drops those whose Duration is 0 and counts the rest down.
/// </summary>
public interface Buff
{
    int Duration { get; set; }

    void Apply(Unit unit);

    /// <summary>
    /// Takes back what one Apply did.
    /// </summary>
    void Undo(Unit unit);

    Buff Clone();
}
