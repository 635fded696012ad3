/*
 * Hero level-up notice that adds a Silent flag, fixed at construction, to the base's GUID.
 */
using Cyrotor.Unity.Game;

public class EventHeroLevelUp : EventHeroBase
{
	public static Cyrotor.StaticString Name = "EventHeroLevelUp";

	public EventHeroLevelUp(Cyrotor.Unity.Game.Empire empire, Unit unit, bool silent)
		: base(empire, unit, Name)
	{
		Silent = silent;
	}

	public bool Silent { get; private set; }
}
