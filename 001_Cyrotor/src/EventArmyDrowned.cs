/*
 * Game event for an empire carrying hit information on a drowned army and a Silent flag passed
 * through unchanged from the caller.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventArmyDrowned : GameEvent
{
    public EventArmyDrowned(Cyrotor.Unity.Game.Empire empire, ArmyHitInfo armyInfo, bool silent) : base(empire, EventArmyDrowned.Name, new object[0])
    {
        this.ArmyInfo = armyInfo;
        this.Silent = silent;
    }
    public static StaticString Name = "EventArmyDrowned";

    public ArmyHitInfo ArmyInfo { get; private set; }

    public bool Silent { get; private set; }
}
