/*
 * Game event for an empire recording one damage amount dealt by an attacking battle unit to a
 * target.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventBattleDamageDone : GameEvent
{
    public EventBattleDamageDone(Cyrotor.Unity.Game.Empire empire, float damage, BattleSimulationUnit attacker, BattleSimulationUnit target) : base(empire, EventBattleDamageDone.Name, new object[0])
    {
        Damage = damage;
        Attacker = attacker;
        Target = target;
    }

    public static StaticString Name = "EventBattleDamageDone";

    /// <summary>
    /// All three properties keep public setters, so their values may change after construction.
    /// </summary>
    public float Damage { get; set; }

    public BattleSimulationUnit Attacker { get; set; }

    public BattleSimulationUnit Target { get; set; }
}
