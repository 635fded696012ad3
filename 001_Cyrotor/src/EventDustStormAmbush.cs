/*
 * The constructor forwards only the empire and the fixed Name to the base; it assigns no other
 * state.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventDustStormAmbush : GameEvent
{
	public static Cyrotor.StaticString Name = "EventDustStormAmbush";

	public EventDustStormAmbush(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}

	public EventDustStormAmbush EventArgs { get; private set; }
}
