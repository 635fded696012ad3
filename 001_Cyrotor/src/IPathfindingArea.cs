/*
 * Declares an area that tests whether it contains a world position and lists its positions, both
 * using WorldParameters.
 */
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Math;

public interface IPathfindingArea
{
	bool Contains(WorldPosition positionInWorldReference, WorldParameters worldParameters);

	WorldPosition[] GetWorldPositions(WorldParameters worldParameters);
}
