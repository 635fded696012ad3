/*
 * Unassignment notice. It carries only the base's hero GUID and no garrison data.
 */
using Cyrotor.Unity.Game;

public class EventHeroUnassigned : EventHeroBase
{
	public static Cyrotor.StaticString Name = "EventHeroUnassigned";

	public EventHeroUnassigned(Cyrotor.Unity.Game.Empire empire, Unit unit)
		: base(empire, unit, Name)
	{
	}
}
