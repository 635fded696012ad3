/*
 * Reports a captured hero by GUID, plus the jailer's empire index. Unlike the EventHeroBase
 * subclasses it takes the GUID directly, so no null check happens. JailerEmpireIndex stays
 * writable.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventHeroCaptured : GameEvent
{
	public static Cyrotor.StaticString Name = "EventHeroCaptured";

	public EventHeroCaptured(Cyrotor.Unity.Game.Empire empire, GameEntityGUID heroGuid, int jailerEmpireIndex) : base(empire, Name)
	{
		HeroGuid = heroGuid;
		JailerEmpireIndex = jailerEmpireIndex;
	}

	public GameEntityGUID HeroGuid { get; private set; }

	public int JailerEmpireIndex { get; set; }
}
