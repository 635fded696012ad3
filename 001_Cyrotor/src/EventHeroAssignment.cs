/*
 * Reports a hero moving between garrisons. The base keeps the hero's GUID, while the previous and
 * new IGarrison references are stored exactly as passed.
 */
using Cyrotor.Unity.Game;

public class EventHeroAssignment : EventHeroBase
{
	public static Cyrotor.StaticString Name = "EventHeroAssignment";

	public EventHeroAssignment(Cyrotor.Unity.Game.Empire empire, Unit unit, IGarrison lastAssignment, IGarrison newAssignment)
		: base(empire, unit, Name)
	{
		LastAssignment = lastAssignment;
		NewAssignment = newAssignment;
	}

	public IGarrison LastAssignment { get; private set; }

	public IGarrison NewAssignment { get; private set; }
}
