/*
 * Plain event, not tied to an empire, holding the destroyed army's id as a raw ulong and its
 * owner's empire index.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventArmyDestroyed : Event
{
    public EventArmyDestroyed(GameEntityGUID armyGUID, int empireIndex) : base(EventArmyDestroyed.Name, new object[0])
    {
        this.ArmyGUID = (ulong)armyGUID;
        this.ArmyEmpireIndex = empireIndex;
    }

    public static StaticString Name = "EventArmyDestroyed";

    public ulong ArmyGUID { get; set; }

    public int ArmyEmpireIndex { get; set; }
}
