/*
 * Recovery notice carrying only the hero GUID stored by EventHeroBase.
 */
using Cyrotor.Unity.Game;

public class EventHeroRecovered : EventHeroBase
{
	public static Cyrotor.StaticString Name = "EventHeroRecovered";

	public EventHeroRecovered(Cyrotor.Unity.Game.Empire empire, Unit unit)
		: base(empire, unit, Name)
	{
	}
}
