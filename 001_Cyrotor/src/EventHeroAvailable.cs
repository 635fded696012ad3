/*
 * Hero notice whose only payload is the GUID captured by EventHeroBase.
 */
using Cyrotor.Unity.Game;

public class EventHeroAvailable : EventHeroBase
{
	public static Cyrotor.StaticString Name = "EventHeroAvailable";

	public EventHeroAvailable(Cyrotor.Unity.Game.Empire empire, Unit unit)
		: base(empire, unit, Name)
	{
	}
}
