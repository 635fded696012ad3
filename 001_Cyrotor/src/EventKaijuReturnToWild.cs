/*
 * Reports a kaiju returning to the wild. The empire is passed separately rather than read from the
 * kaiju.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventKaijuReturnToWild : GameEvent
{
	public static Cyrotor.StaticString Name = "EventKaijuReturnToWild";

	public EventKaijuReturnToWild(Cyrotor.Unity.Game.Empire empire, Kaiju kaiju) : base(empire, Name)
	{
		Kaiju = kaiju;
	}

	public Kaiju Kaiju { get; private set; }
}
