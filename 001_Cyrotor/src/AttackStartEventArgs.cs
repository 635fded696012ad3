/*
 * Event data for an attack start: the attacking army and the defending entity, both fixed at
 * construction.
 */
using System;

public class AttackStartEventArgs : EventArgs
{
    public AttackStartEventArgs(Army attacker, IGameEntity defenderGameEntity)
    {
        Attacker = attacker;
        DefenderGameEntity = defenderGameEntity;
    }

    public Army Attacker { get; private set; }
    public IGameEntity DefenderGameEntity { get; private set; }
}
