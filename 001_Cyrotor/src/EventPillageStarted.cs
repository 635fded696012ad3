using Cyrotor;
using Cyrotor.Unity.Event;

/// <summary>
/// An army started pillaging a point of interest of the empire's region.
/// </summary>
public class EventPillageStarted : GameEvent
{
	public static StaticString Name = "EventPillageStarted";

	public EventPillageStarted(Empire empire, Army army, PointOfInterest pointOfInterest) : base(empire, EventPillageStarted.Name, new object[0])
	{
		this.Army = army;
		this.PointOfInterest = pointOfInterest;
	}

	public Army Army { get; private set; }

	public PointOfInterest PointOfInterest { get; private set; }
}
