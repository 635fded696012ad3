/*
 * Reports infiltration progress for a hero, keeping only its GUID. Unlike EventHeroBase there is
 * no null check, so a null hero throws on the GUID read.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventInfiltrationLevelProgress : GameEvent
{
	public static Cyrotor.StaticString Name = "EventInfiltrationLevelProgress";

	public EventInfiltrationLevelProgress(Cyrotor.Unity.Game.Empire empire, Unit hero) : base(empire, Name)
	{
		HeroGUID = hero.GUID;
	}

	public GameEntityGUID HeroGUID { get; private set; }
}
