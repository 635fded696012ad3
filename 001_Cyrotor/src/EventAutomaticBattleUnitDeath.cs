/*
 * Game event for an empire recording, as read-only GUIDs, the unit that died in an automatic
 * battle and the unit that killed it.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventAutomaticBattleUnitDeath : GameEvent
{
    public EventAutomaticBattleUnitDeath(Empire empire, GameEntityGUID unitGUID, GameEntityGUID killerUnitGUID) : base(empire, EventAutomaticBattleUnitDeath.Name, new object[0])
    {
        this.DeathUnitGameEntityGUID = unitGUID;
        this.KillerUnitGameEntityGUID = killerUnitGUID;
    }

    public static StaticString Name = "EventAutomaticBattleUnitDeath";

    public GameEntityGUID DeathUnitGameEntityGUID { get; private set; }

    public GameEntityGUID KillerUnitGameEntityGUID { get; private set; }
}
