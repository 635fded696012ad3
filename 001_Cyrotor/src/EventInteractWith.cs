/*
 * Records an interaction between two game entities for a quest marker. For a naval-talk
 * interaction, the constructor may swap a facility target for its fortress's point of interest.
 * That fortress is found through the pirate council of the region's naval empire.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventInteractWith : GameEvent
{
	public static Cyrotor.StaticString Name = "EventInteractWith";

	public EventInteractWith(Empire empire, IGameEntity instigator, IGameEntity target, QuestMarker questMarker, string interactionName) : base(empire, Name)
	{
		Instigator = instigator;

		Target = target;

		QuestMarker = questMarker;

		InteractionName = interactionName;

		// Target and InteractionName must already be assigned here, because GetCitadel reads
		// Target and may overwrite it.
		if (InteractionName == QuestBehaviourTreeNode_Decorator_NavalTalk.InteractionName)
		{
			GetCitadel();
		}
	}

	public IGameEntity Instigator { get; private set; }

	public QuestMarker QuestMarker { get; private set; }

	public IGameEntity Target { get; private set; }

	public string InteractionName { get; private set; }

	private void GetCitadel()
	{
		var pointOfInterest = Target as PointOfInterest;
		// Returns early, leaving Target unchanged, unless the target is a facility point of
		// interest in a region that has a naval empire.
		if ((pointOfInterest == null) || (pointOfInterest.Type != Fortress.Facility) || (pointOfInterest.Region == null) || (pointOfInterest.Region.NavalEmpire == null))
		{
			return;
		}

		var pirateCouncil = pointOfInterest.Region.NavalEmpire.GetAgency<PirateCouncil>();
		if (pirateCouncil == null)
		{
			return;
		}

		// Target is replaced only when a fortress exists at that position and has a point of
		// interest; otherwise the original target stays.
		Fortress fortress = pirateCouncil.GetFortressAt(pointOfInterest.WorldPosition);
		if (fortress != null && fortress.PointOfInterest != null)
		{
			Target = fortress.PointOfInterest;
		}
	}
}
