using UnityEngine;

public partial class DefaultWorldPathRepresentation
{
    /// <summary>
    /// Gives where a point stands between a tile and the next, from the first tile's position (at
    /// the ratio of the way), and its orientation: facing the direction of the step.
    /// </summary>
    private void ComputeOffset(WorldPosition worldPosition, WorldPosition nextPosition, float ratio, out Vector3 offset, out Vector3 orientation)
    {
        Vector3 position = this.GetPathPointPositionFromWorldPosition(worldPosition);
        Vector3 nextPointPosition = this.GetPathPointPositionFromWorldPosition(nextPosition);
        offset = (nextPointPosition - position) * ratio;
        orientation = this.worldPositionningService.GetOrientation(worldPosition, nextPosition).ToQuaternion().eulerAngles;
    }
}
