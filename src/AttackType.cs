/// <summary>
/// How a unit attacks; Passive units never attack. Prefabs store the value as an integer, so the
/// order of the values matters.
/// </summary>
public enum AttackType
{
    Brute,
    Physical,
    Melee,
    Passive
}
