/*
 * Kaiju relocation notice. The owning empire is taken from the kaiju, which must be non-null.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventKaijuRelocated : GameEvent
{
	public static Cyrotor.StaticString Name = "EventKaijuRelocated";

	public EventKaijuRelocated(Kaiju kaiju) : base(kaiju.Empire, Name)
	{
		Kaiju = kaiju;
	}

	public Kaiju Kaiju { get; private set; }
}
