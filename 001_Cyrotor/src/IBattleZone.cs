/*
 * Contract for a battle area with a center, a forward orientation, a width and a height, which
 * converts positions among world, grid and relative coordinates.
 */
using System.Collections.Generic;
using Cyrotor;

public
interface IBattleZone : IPathfindingArea, IWorldArea
{
    WorldPosition CenterWorldPosition { get; }

    WorldOrientation Forward { get; }

    int Height { get; }

    int Width { get; }

    bool Contains(WorldPosition worldPosition);

    /// <summary>
    /// There are two availability checks, one for world positions and one for grid positions, so
    /// pass a position in the space that matches the method.
    /// </summary>
    bool IsWorldPositionAvailable(WorldPosition worldPosition);

    bool IsGridPositionAvailable(WorldPosition gridPosition);

    /// <summary>
    /// Each conversion is named source-to-target. The results are all typed WorldPosition, so the
    /// type does not show which space a value is in.
    /// </summary>
    WorldPosition ConvertFromGridToWorldPosition(WorldPosition gridPosition);
    WorldPosition ConvertFromGridToRelativePosition(WorldPosition gridPosition);

    WorldPosition ConvertFromRelativeToGridPosition(WorldPosition relativePosition);

    WorldPosition ConvertFromRelativeToWorldPosition(WorldPosition relativePosition);

    WorldPosition ConvertFromWorldToGridPosition(WorldPosition worldPosition);
    WorldPosition ConvertFromWorldToRelativePosition(WorldPosition worldPosition);

    IEnumerable<WorldPosition> GetWorldPositions();
}
