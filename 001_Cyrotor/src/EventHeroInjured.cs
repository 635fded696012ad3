/*
 * Injury notice. EventHeroBase keeps the hero GUID and rejects null units.
 */
using Cyrotor.Unity.Game;

public class EventHeroInjured : EventHeroBase
{
	public static Cyrotor.StaticString Name = "EventHeroInjured";

	public EventHeroInjured(Cyrotor.Unity.Game.Empire empire, Unit unit)
		: base(empire, unit, Name)
	{
	}
}
