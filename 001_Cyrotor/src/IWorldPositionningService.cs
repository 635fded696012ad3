using Cyrotor.Unity.Framework;

/// <summary>
/// Answers questions about the tiles of the world.
/// </summary>
public interface IWorldPositionningService : IService
{
	World World { get; }

	int GetDistance(WorldPosition start, WorldPosition end);

	WorldPosition GetNeighbourTile(WorldPosition worldPosition, WorldOrientation orientation, int distance = 1);

	WorldOrientation GetOrientation(WorldPosition start, WorldPosition end);

	Army GetArmyAtPosition(WorldPosition worldPosition);

	Region GetRegion(WorldPosition worldPosition);

	Region GetRegion(int regionIndex);

	short GetRegionIndex(WorldPosition worldPosition);

	bool IsWaterTile(WorldPosition worldPosition);

	bool IsFrozenWaterTile(WorldPosition worldPosition);

	/// <summary>
	/// Gets the bits of the empires that have explored the tile.
	/// </summary>
	int GetExplorationBits(WorldPosition worldPosition);
}
