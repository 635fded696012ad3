/*
 * Service contract that maps between world positions and Unity 3D space, covering the world
 * rectangle, patches, altitude and picking queries, and fixes for cyclic waypoints.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using UnityEngine;

public
interface IGlobalPositionningService : IService
{
    Rect WorldRectangle { get; }

    /// <summary>
    /// Takes the waypoint array by ref, so the caller's array reference may be replaced, and
    /// returns an int.
    /// </summary>
    int FixCyclicInconsistencies(ref Vector3[] waypoints);

    WorldPosition FromRelativeToConstrainedWorldPosition(WorldPosition worldPosition);

    Vector3 Get3DPosition(WorldPosition worldPosition);

    WorldPatch GetWorldPatch(WorldPosition worldPosition);
    
    float GetAltitudeFromAbsoluteWorldPosition(Vector3 absoluteWorldPosition);

    /// <summary>
    /// Both picking queries return a bool and write their results into ref parameters, so callers
    /// must pass initialized values.
    /// </summary>
    bool GetAltitudeWithRadiusFromAbsoluteWorldPosition(Vector3 absoluteWorldPosition, int pickMask, float radius, ref float altitude);

    bool GetWorldInfoFromAbsoluteWorldPosition(Vector3 absoluteWorldPosition, int pickMask, bool firstHit, ref float height, ref int outPickMask);

    WorldPosition GetWorldPosition(Vector3 position);

    float GetYPosition(Vector3 position);

    /// <summary>
    /// The 2D and 3D variants each give an absolute Vector3 for a world position.
    /// </summary>
    Vector3 GetAbsoluteWorldPosition2D(WorldPosition worldPosition);

    Vector3 GetAbsoluteWorldPosition3D(WorldPosition worldPosition);
}
