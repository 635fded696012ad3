/*
 * Exfiltration notice that adds nothing to the hero GUID kept by EventHeroBase.
 */
using Cyrotor.Unity.Game;

public class EventHeroExfiltrated : EventHeroBase
{
	public static Cyrotor.StaticString Name = "EventHeroExfiltrated";

	public EventHeroExfiltrated(Cyrotor.Unity.Game.Empire empire, Unit unit)
		: base(empire, unit, Name)
	{
	}
}
