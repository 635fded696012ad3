/*
 * Records, for an empire, the hit points lost through dust consumption, stored as a float.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventDustConsumptionHPLost : GameEvent
{
	public static Cyrotor.StaticString Name = "EventDustConsumptionHPLost";

	public EventDustConsumptionHPLost(Cyrotor.Unity.Game.Empire empire, float hpLost) : base(empire, Name)
	{
		HPLost = hpLost;
	}

	public float HPLost { get; private set; }
}
