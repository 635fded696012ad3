/*
 * Game event for an empire naming the empire whose camouflaged army was detected and the region of
 * detection, both read-only afterward.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCamouflagedArmyDetected : GameEvent
{
    public EventCamouflagedArmyDetected(Cyrotor.Unity.Game.Empire empire, Empire detectedEmpire, Region region) : base(empire, EventCamouflagedArmyDetected.Name, new object[0])
    {
        this.DetectedEmpire = detectedEmpire;
        this.Region = region;
    }

    public static StaticString Name = "EventCamouflagedArmyDetected";

    public Empire DetectedEmpire { get; private set; }

    public Region Region { get; private set; }
}
