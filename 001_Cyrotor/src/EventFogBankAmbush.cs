/*
 * Only the owning empire and the fixed Name reach the base; the constructor sets nothing else.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFogBankAmbush : GameEvent
{
	public static Cyrotor.StaticString Name = "EventFogBankAmbush";

	public EventFogBankAmbush(Cyrotor.Unity.Game.Empire empire) : base(empire, Name)
	{
	}

	public EventFogBankAmbush EventArgs { get; private set; }
}
