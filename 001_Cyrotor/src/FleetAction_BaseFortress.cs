using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// Base of the fleet actions on a fortress: they look for the points of interest of fortresses
/// (citadels and facilities) under the army or on the tiles next to it.
/// </summary>
public abstract class FleetAction_BaseFortress : ArmyAction_BasePointOfInterest
{
	/// <summary>
	/// Leaves in PointsOfInterest the citadels and facilities on the army's tile and its
	/// neighbours.
	/// </summary>
	public int ListNearbyFortresses(Army army)
	{
		this.PointsOfInterest.Clear();
		IGameService gameService = Services.GetService<IGameService>();
		Game game = (gameService == null) ? null : (gameService.Game as Game);
		if (game == null)
		{
			return 0;
		}
		IWorldPositionningService worldPositionningService = game.Services.GetService<IWorldPositionningService>();
		List<WorldPosition> tiles = army.WorldPosition.GetNeighbours(game.World.WorldParameters);
		tiles.Add(army.WorldPosition);
		foreach (WorldPosition tile in tiles)
		{
			Region region = worldPositionningService.GetRegion(tile);
			if (region == null)
			{
				continue;
			}
			foreach (PointOfInterest pointOfInterest in region.PointOfInterests)
			{
				if (pointOfInterest.WorldPosition == tile && (pointOfInterest.Type == Fortress.Citadel || pointOfInterest.Type == Fortress.Facility))
				{
					this.PointsOfInterest.Add(pointOfInterest);
				}
			}
		}
		return this.PointsOfInterest.Count;
	}
}
