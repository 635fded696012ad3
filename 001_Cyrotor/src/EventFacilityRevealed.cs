/*
 * Reports that a fortress and its point of interest were revealed to an empire. The Silent flag is
 * stored as given; nothing here acts on it.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFacilityRevealed : GameEvent
{
	public static Cyrotor.StaticString Name = "EventFacilityRevealed";

	public EventFacilityRevealed(Cyrotor.Unity.Game.Empire empire, Fortress fortress, PointOfInterest pointOfInterest, bool silent) : base(empire, Name)
	{
		Fortress = fortress;
		PointOfInterest = pointOfInterest;
		Silent = silent;
	}

	public Fortress Fortress { get; private set; }

	public PointOfInterest PointOfInterest { get; private set; }

	public bool Silent { get; private set; }
}
