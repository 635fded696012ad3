/*
 * Rotates an object so it stands sideways to the city center of its region, at any distance. The
 * region is read from the region grid map at the tile and used as an index into the world's
 * regions. A region without a city, or a tile that is the city itself, only logs a warning and
 * leaves the rotation unchanged.
 */
using UnityEngine;


using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Framework.World;
using Cyrotor.Utilities.Maps;

public class StartWithRotationTowardCityCenter : StartWithTransformation
{
	public override void ApplyTransformation(int randomValue, WorldPosition worldPosition)
	{
		IGameService gameService = Cyrotor.Unity.Framework.Services.GetService<IGameService>();
		Game game = gameService.Game as Game;
		Diagnostics.Assert(game != null);
		Diagnostics.Assert(game.World != null);
		Diagnostics.Assert(game.World.Atlas != null);
		GridMap<short> worldMap_Regions = game.World.Atlas.GetMap(WorldAtlas.Maps.Regions) as GridMap<short>;
		Diagnostics.Assert(worldMap_Regions != null);
		
		// The short region id read for the tile is used directly as an index, so it must be a
		// valid index into World.Regions.
		int regionId = worldMap_Regions.GetValue(worldPosition);
		
		Region region = game.World.Regions[regionId];

		if (region.City == null)
		{
			Diagnostics.LogWarning("Unable to find a City in the region in {0}", worldPosition.ToString());
			return;
		}

		WorldPosition cityPosition = region.City.WorldPosition;
		if (cityPosition == worldPosition)
		{
			Diagnostics.LogWarning("Do not use StartWithRotationTowardCityCenter on a city center !! {0}", this.gameObject.name);
			return;
		}

		Vector3 worldPositionReal = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)worldPosition.Row, (int)worldPosition.Column);
		Vector3 cityWorldPositionReal = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)cityPosition.Row, (int)cityPosition.Column);

		Vector3 worldToCity = cityWorldPositionReal - worldPositionReal;
		worldToCity.Normalize();
		// This is the same quarter turn as for citadels but not negated: a city due +X gives
		// (0,0,1), so the object looks toward +Z.
		Vector3 perpendicularVector = new Vector3(-worldToCity.z, 0f, worldToCity.x);

		this.transform.rotation = Quaternion.LookRotation(perpendicularVector);
	}


	public override Matrix4x4 ApplyTransformationToMatrix(int randomValue, Matrix4x4 matrix)
	{	
		// Asserts and returns the matrix unchanged; there is no matrix-only form, so the factory
		// below returns null.
		Diagnostics.Assert(false);//IS NOT very usefull do not think we need to instantiate without a Behaviour BUT in this case we can't
		
		return matrix;
	}


	public override StartWithTransformationNotABehaviour CreateStartWithTransformationNotABehaviourInstance()
	{
		return null;
	}
}
