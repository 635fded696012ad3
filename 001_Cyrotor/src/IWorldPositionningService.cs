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

	District GetDistrict(WorldPosition worldPosition);

	Region GetRegion(WorldPosition worldPosition);

	Region GetRegion(int regionIndex);

	short GetRegionIndex(WorldPosition worldPosition);

	bool IsWaterTile(WorldPosition worldPosition);

	bool IsFrozenWaterTile(WorldPosition worldPosition);

	sbyte GetTerrainHeight(WorldPosition worldPosition);

	/// <summary>
	/// Gets whether a construction may stand on the tile: the tile bears none of the given
	/// prevention bits.
	/// </summary>
	bool IsConstructible(WorldPosition worldPosition, int preventionBits);

	/// <summary>
	/// Gets the id of the river that flows through the tile, or -1.
	/// </summary>
	short GetRiverId(WorldPosition worldPosition);

	WorldRiver GetRiver(short riverId);

	/// <summary>
	/// Gets the bits of the empires that have explored the tile.
	/// </summary>
	int GetExplorationBits(WorldPosition worldPosition);
}
