/*
 * Reports that one empire integrated another, listing the descriptor names applied. The string
 * array is kept by reference. The integrated empire is held apart from the base owner.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFactionIntegrated : GameEvent
{
	public static StaticString Name = "EventFactionIntegrated";

	public EventFactionIntegrated(Cyrotor.Unity.Game.Empire empire, Cyrotor.Unity.Game.Empire integratedEmpire, string[] descriptorsApplied)
		: base(empire, Name)
	{
		IntegratedEmpire = integratedEmpire;
		DescriptorsApplied = descriptorsApplied;
	}

	public string[] DescriptorsApplied { get; private set; }

	public Cyrotor.Unity.Game.Empire IntegratedEmpire { get; private set; }
}
