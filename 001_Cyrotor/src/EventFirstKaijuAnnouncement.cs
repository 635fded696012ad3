/*
 * Empire-scoped announcement with no data besides its owner and fixed Name.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFirstKaijuAnnouncement : GameEvent
{
	public static Cyrotor.StaticString Name = "EventFirstKaijuAnnouncement";

	public EventFirstKaijuAnnouncement(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}
}
