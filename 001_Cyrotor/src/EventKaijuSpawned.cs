/*
 * Kaiju spawn notice. The empire is passed in explicitly rather than taken from the kaiju itself.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventKaijuSpawned : GameEvent
{
	public static Cyrotor.StaticString Name = "EventKaijuSpawned";

	public EventKaijuSpawned(Empire empire, Kaiju kaiju) : base(empire, Name)
	{
		Kaiju = kaiju;
	}

	public Kaiju Kaiju { get; private set; }
}
