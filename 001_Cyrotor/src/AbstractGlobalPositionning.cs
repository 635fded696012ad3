using System.Collections;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using UnityEngine;

/// <summary>
/// The global positionning service of a world view technique: where the world's tiles stand in
/// the scene. Tiles are hexagons of radius one with a corner to the north: a tile's centre is two
/// apothems east of its western neighbour and rows are 1.5 apart northwards, odd rows shifted one
/// apothem east. The altitude of the ground is the technique's.
/// </summary>
public abstract class AbstractGlobalPositionning : WorldViewTechniqueAncillary, IService, IGlobalPositionningService
{
	protected IWorldPositionningService WorldPositionningService { get; private set; }

	public Rect WorldRectangle
	{
		get
		{
			WorldParameters worldParameters = this.WorldPositionningService.World.WorldParameters;
			float apothem = Cyrotor.Unity.Math.Hexagon.One.Apothem;
			return new Rect(-apothem, -1f, (2 * worldParameters.Columns + 1) * apothem, 1.5f * worldParameters.Rows + 0.5f);
		}
	}

	public static Vector3 GetAbsoluteWorldPosition2D(int row, int column)
	{
		float apothem = Cyrotor.Unity.Math.Hexagon.One.Apothem;
		return new Vector3(2f * apothem * column + (((row & 1) == 1) ? apothem : 0f), 0f, 1.5f * row);
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		IGameService gameService = Services.GetService<IGameService>();
		this.WorldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		serviceContainer.AddService<IGlobalPositionningService>(this);
	}

	public abstract float GetAltitudeFromAbsoluteWorldPosition(Vector3 absoluteWorldPosition);

	/// <summary>
	/// The world does not wrap around, so no waypoint needs fixing.
	/// </summary>
	public int FixCyclicInconsistencies(ref Vector3[] waypoints)
	{
		return 0;
	}

	public WorldPosition FromRelativeToConstrainedWorldPosition(WorldPosition worldPosition)
	{
		WorldParameters worldParameters = this.WorldPositionningService.World.WorldParameters;
		return new WorldPosition(Mathf.Clamp(worldPosition.Row, 0, worldParameters.Rows - 1), Mathf.Clamp(worldPosition.Column, 0, worldParameters.Columns - 1));
	}

	public Vector3 Get3DPosition(WorldPosition worldPosition)
	{
		return this.GetAbsoluteWorldPosition3D(worldPosition);
	}

	public WorldPatch GetWorldPatch(WorldPosition worldPosition)
	{
		return base.WorldViewTechnique.WorldController.GetWorldPatch(worldPosition);
	}

	/// <summary>
	/// The ground's altitude at the point is the same all over the radius (a tile is flat).
	/// </summary>
	public bool GetAltitudeWithRadiusFromAbsoluteWorldPosition(Vector3 absoluteWorldPosition, int pickMask, float radius, ref float altitude)
	{
		float height = 0f;
		int outPickMask = 0;
		if (!this.GetWorldInfoFromAbsoluteWorldPosition(absoluteWorldPosition, pickMask, true, ref height, ref outPickMask))
		{
			return false;
		}
		altitude = height;
		return true;
	}

	/// <summary>
	/// Gives the altitude and the kind of surface (water or ground) of the point, when the point
	/// lies on the world and its surface is among the picked ones.
	/// </summary>
	public bool GetWorldInfoFromAbsoluteWorldPosition(Vector3 absoluteWorldPosition, int pickMask, bool firstHit, ref float height, ref int outPickMask)
	{
		WorldPosition worldPosition = this.GetWorldPosition(absoluteWorldPosition);
		if (!this.WorldPositionningService.World.WorldParameters.Contains(worldPosition))
		{
			return false;
		}
		int surface = this.WorldPositionningService.IsWaterTile(worldPosition) ? Hx.Geometry.WorldMeshes.EncodingValues.PickMaskWater : Hx.Geometry.WorldMeshes.EncodingValues.PickMaskGround;
		if ((surface & pickMask) == 0)
		{
			return false;
		}
		height = this.GetAltitudeFromAbsoluteWorldPosition(absoluteWorldPosition);
		outPickMask = surface;
		return true;
	}

	/// <summary>
	/// Gives the tile whose centre is the nearest to the point.
	/// </summary>
	public WorldPosition GetWorldPosition(Vector3 position)
	{
		int row = Mathf.RoundToInt(position.z / 1.5f);
		WorldPosition best = WorldPosition.Invalid;
		float bestDistance = float.MaxValue;
		for (int nearRow = row - 1; nearRow <= row + 1; nearRow++)
		{
			float apothem = Cyrotor.Unity.Math.Hexagon.One.Apothem;
			int column = Mathf.RoundToInt((position.x - (((nearRow & 1) == 1) ? apothem : 0f)) / (2f * apothem));
			Vector3 centre = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D(nearRow, column);
			float distance = (new Vector3(position.x, 0f, position.z) - centre).sqrMagnitude;
			if (distance < bestDistance)
			{
				bestDistance = distance;
				best = new WorldPosition(nearRow, column);
			}
		}
		return best;
	}

	public float GetYPosition(Vector3 position)
	{
		return this.GetAltitudeFromAbsoluteWorldPosition(position);
	}

	public Vector3 GetAbsoluteWorldPosition2D(WorldPosition worldPosition)
	{
		return AbstractGlobalPositionning.GetAbsoluteWorldPosition2D(worldPosition.Row, worldPosition.Column);
	}

	public Vector3 GetAbsoluteWorldPosition3D(WorldPosition worldPosition)
	{
		Vector3 position = this.GetAbsoluteWorldPosition2D(worldPosition);
		position.y = this.GetAltitudeFromAbsoluteWorldPosition(position);
		return position;
	}
}
