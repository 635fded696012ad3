/*
 * Taming notice carrying the kaiju, with the empire passed separately as the owner.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventKaijuTamed : GameEvent
{
	public static Cyrotor.StaticString Name = "EventKaijuTamed";

	public EventKaijuTamed(Cyrotor.Unity.Game.Empire empire, Kaiju kaiju) : base(empire, Name)
	{
		Kaiju = kaiju;
	}

	public Kaiju Kaiju { get; private set; }
}
