using UnityEngine;

/// <summary>
/// The global positionning of the default world view technique: the ground of a tile stands at
/// its terrain height, a step of AltitudePerTerrainHeight for each height.
/// </summary>
public class GlobalPositionning : AbstractGlobalPositionning
{
	public float AltitudePerTerrainHeight = 0.25f;

	public override float GetAltitudeFromAbsoluteWorldPosition(Vector3 absoluteWorldPosition)
	{
		WorldPosition worldPosition = base.GetWorldPosition(absoluteWorldPosition);
		if (!base.WorldPositionningService.World.WorldParameters.Contains(worldPosition))
		{
			return 0f;
		}
		return base.WorldPositionningService.GetTerrainHeight(worldPosition) * this.AltitudePerTerrainHeight;
	}
}
