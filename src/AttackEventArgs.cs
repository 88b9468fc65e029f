using System;

public class AttackEventArgs : EventArgs
{
    public Unit Attacker;
    public Unit Defender;
    /// <summary>
    /// The damage as dealt, before the defender's defence.
    /// </summary>
    public int Damage;

    public AttackEventArgs(Unit attacker, Unit defender, int damage)
    {
        Attacker = attacker;
        Defender = defender;
        Damage = damage;
    }
}
