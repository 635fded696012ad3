/*
 * Reports a kaiju being stunned. The stunning empire serves as the base owner and is also kept as
 * StunnerEmpire.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventKaijuStunned : GameEvent
{
	public static Cyrotor.StaticString Name = "EventKaijuStunned";

	public EventKaijuStunned(Empire stunnerEmpire, Kaiju kaiju) : base(stunnerEmpire, Name)
	{
		StunnerEmpire = stunnerEmpire;

		Kaiju = kaiju;
	}

	public Empire StunnerEmpire { get; private set; }

	public Kaiju Kaiju { get; private set; }
}
