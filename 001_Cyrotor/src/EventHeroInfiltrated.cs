/*
 * Infiltration notice whose payload is just the hero GUID from EventHeroBase.
 */
using Cyrotor.Unity.Game;

public class EventHeroInfiltrated : EventHeroBase
{
	public static Cyrotor.StaticString Name = "EventHeroInfiltrated";

	public EventHeroInfiltrated(Cyrotor.Unity.Game.Empire empire, Unit unit)
		: base(empire, unit, Name)
	{
	}
}
