/*
 * Rotates an object placed on a tile so it lies sideways to an adjacent citadel. It looks up the
 * tile's region, keeps that region's points of interest of type citadel, and checks the six
 * neighbouring tiles in orientation order; the first neighbour holding a citadel sets the
 * rotation. With no adjacent citadel in the same region, the rotation is left as it was, and no
 * matrix-only form is offered.
 */
using UnityEngine;
using System.Linq;

using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Framework.World;


public class StartWithRotationTowardCitadel : StartWithTransformation
{
	public override void ApplyTransformation(int randomValue, WorldPosition worldPosition)
	{
		IGameService gameService = Cyrotor.Unity.Framework.Services.GetService<IGameService>();
		Game game = gameService.Game as Game;
		Diagnostics.Assert(game != null);

		IWorldPositionningService worldPositionningService = game.GetService<IWorldPositionningService>();
		Region region = worldPositionningService.GetRegion(worldPosition);

		PointOfInterest[] citadelList = region.PointOfInterests.Where(pointOfInterest => pointOfInterest.Type == Fortress.Citadel).ToArray();
		for (int orientationNeighbour = 0; orientationNeighbour < 6; orientationNeighbour++)
		{
			WorldPosition neighbourPosition = worldPositionningService.GetNeighbourTile(worldPosition, (WorldOrientation)orientationNeighbour, 1);
			if (neighbourPosition.IsValid)
			{
				PointOfInterest pointOfInterest = citadelList.FirstOrDefault(pointOfInterest_ => pointOfInterest_.WorldPosition == neighbourPosition);
				if (pointOfInterest != null)
				{
					Vector3 worldPositionReal = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)worldPosition.Row, (int)worldPosition.Column);
					Vector3 neighbourWorldPositionReal = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)pointOfInterest.WorldPosition.Row, (int)pointOfInterest.WorldPosition.Column);

					Vector3 worldToNeighbour = neighbourWorldPositionReal - worldPositionReal;
					worldToNeighbour.Normalize();
					// (-z, 0, x) turns the unit direction a quarter turn about Y, and the negation
					// flips it; for a citadel due +X this gives (0,0,1), so the object looks
					// toward -Z.
					Vector3 perpendicularVector = new Vector3(-worldToNeighbour.z, 0f, worldToNeighbour.x);
					this.transform.rotation = Quaternion.LookRotation(-perpendicularVector);
					break;
				}
			}
		}		
	}


	public override Matrix4x4 ApplyTransformationToMatrix(int randomValue, Matrix4x4 matrix)
	{
		// Asserts and returns the matrix unchanged; this transformation exists only as a
		// behaviour, which is also why the factory below returns null.
		Diagnostics.Assert(false);//IS NOT very usefull do not think we need to instantiate without a Behaviour BUT in this case we can't

		return matrix;
	}

 
	public override StartWithTransformationNotABehaviour CreateStartWithTransformationNotABehaviourInstance()
	{
		return null;
	}
}
