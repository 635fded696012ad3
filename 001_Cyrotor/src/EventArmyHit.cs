/*
 * Game event for an empire carrying an army's hit information plus a Silent flag, both fixed at
 * construction by private setters.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventArmyHit : GameEvent
{
    public EventArmyHit(Cyrotor.Unity.Game.Empire empire, ArmyHitInfo armyInfo, bool silent) : base(empire, EventArmyHit.Name, new object[0])
    {
        this.ArmyInfo = armyInfo;
        this.Silent = silent;
    }

    public static StaticString Name = "EventArmyHit";

    public ArmyHitInfo ArmyInfo { get; private set; }

    public bool Silent { get; private set; }
}
