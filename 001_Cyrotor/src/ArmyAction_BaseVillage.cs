/*
 * Specializes the point-of-interest base for villages. It lists adjacent village tiles through the
 * shared PointsOfInterest list and reacts to village events only when the village is next to the
 * army. IsConcernedByEvent checks pacification and destruction events first, then falls back to
 * the base chain, which also covers quest-step changes for the army's empire.
 */
using Cyrotor;
using Cyrotor.Unity.Game;
using System.Collections.Generic;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;

public class ArmyAction_BaseVillage : ArmyAction_BasePointOfInterest
{
	public static readonly StaticString NoCanDoWhileVillageIsConverted = "ArmyActionConverted";

	public static readonly StaticString NoCanDoWhileVillageIsPacified = "ArmyActionAlreadyPacified";

	public static readonly StaticString NoCanDoWhileVillageIsNotPacified = "ArmyActionNotPacified";

	public static readonly StaticString NoCanDoWhileVillageHasBeenDissented = "ArmyActionDissented";

	public ArmyAction_BaseVillage()
	{ }

	public void ListNearbyVillages(Army army)
	{
		// The returned count is discarded, so callers read the refreshed PointsOfInterest list
		// instead.
		ListNearbyPointsOfInterestOfType(army, "Village");
	}
	
	public override bool IsConcernedByEvent(Cyrotor.Unity.Event.Event gameEvent, Army army)
	{
		if (army == null || army.Empire == null)
		{
			return false;
		}
		EventVillagePacified eventVillagePacified = gameEvent as EventVillagePacified;
		// Pacification and destruction both count only when the village is adjacent, so events for
		// distant villages fall through to the base check.
		if (eventVillagePacified != null && this.IsVillageNearby(eventVillagePacified.Village, army))
		{
			return true;
		}
		EventVillageDestroyed eventVillageDestroyed = gameEvent as EventVillageDestroyed;
		if (eventVillageDestroyed != null && this.IsVillageNearby(eventVillageDestroyed.Village, army))
		{
			return true;
		}
		return base.IsConcernedByEvent(gameEvent, army);
	}

	/// <summary>
	/// Checks adjacency only, by comparing the village position with each neighbour of the army's
	/// tile. Both service lookups are asserted rather than handled.
	/// </summary>
	private bool IsVillageNearby(Village village, Army army)
	{
		IGameService service = Services.GetService<IGameService>();
		Diagnostics.Assert(service != null);
		Game game = (service.Game as Game);
		Diagnostics.Assert(game != null);
		List<WorldPosition> neighbours = army.WorldPosition.GetNeighbours(game.World.WorldParameters);
		for (int i = 0; i < neighbours.Count; i++)
		{
			if (neighbours[i] == village.WorldPosition)
			{
				return true;
			}
		}
		return false;
	}
}
