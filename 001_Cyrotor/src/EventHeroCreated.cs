/*
 * Hero-created notice. The base stores the unit's GUID and throws on a null unit.
 */
using Cyrotor.Unity.Game;

public class EventHeroCreated : EventHeroBase
{
	public static Cyrotor.StaticString Name = "EventHeroCreated";

	public EventHeroCreated(Cyrotor.Unity.Game.Empire empire, Unit unit)
		: base(empire, unit, Name)
	{
	}
}
