/*
 * Turns an object on a tile to face an adjacent tile of the river that the tile belongs to. The
 * behaviour sets its transform, and the nested class builds a rotation matrix instead. Both look
 * up the tile's river id, where -1 means no river, then walk the river's positions in order and
 * test the six neighbouring tiles for each one; the first river position that is a neighbour sets
 * the direction. Because river order drives the outer loop, the chosen neighbour is the earliest
 * one along the river, not the first in orientation order. With no river, or no adjacent river
 * tile, nothing changes.
 */
using UnityEngine;

using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Framework.World;
using Cyrotor.Utilities.Maps;

public class StartWithRotationTowardRiver : StartWithTransformation
{
	public override void ApplyTransformation(int randomValue, WorldPosition worldPosition)
	{
		IGameService gameService = Cyrotor.Unity.Framework.Services.GetService<IGameService>();
		Game game = gameService.Game as Game;
		Diagnostics.Assert(game != null);

		IWorldPositionningService worldPositionningService = game.GetService<IWorldPositionningService>();

		short riverId = worldPositionningService.GetRiverId(worldPosition);
		if (riverId != -1)
		{
			WorldRiver worldRiver = worldPositionningService.GetRiver(riverId);
			// Set once a rotation is made, so the outer loop stops at the next river position
			// instead of overriding it.
			bool rotationApplied = false;
			if (worldRiver != null)
			{
				for (int riverPositionIndex = 0; riverPositionIndex < worldRiver.RiverPositions.Length; riverPositionIndex++)
				{
					WorldPosition riverPosition = worldRiver.RiverPositions[riverPositionIndex];

					if (rotationApplied == false)
					{
						for (int orientationNeighbour = 0; orientationNeighbour < 6; orientationNeighbour++)
						{
							WorldPosition neighbourPosition = worldPositionningService.GetNeighbourTile(worldPosition, (WorldOrientation)orientationNeighbour, 1);
							if (neighbourPosition.IsValid == false)
								continue;

							if (neighbourPosition == riverPosition)
							{
								Vector3 worldPositionReal = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)worldPosition.Row, (int)worldPosition.Column);
								Vector3 neighbourWorldPositionReal = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)riverPosition.Row, (int)riverPosition.Column);

								Vector3 worldToNeighbour = neighbourWorldPositionReal - worldPositionReal;
								worldToNeighbour.Normalize();
								// Only x and z are copied, so the look direction lies in the
								// horizontal plane.
								Vector3 transformationVector = new Vector3(worldToNeighbour.x, 0f, worldToNeighbour.z);

								this.transform.rotation = Quaternion.LookRotation(transformationVector);
								rotationApplied = true;
								break;
							}
						}
					}
					else
					{
						break;
					}
				}
			}
		}
	}

	public override Matrix4x4 ApplyTransformationToMatrix(int randomValue, Matrix4x4 matrix)
	{	
		// Asserts and returns the matrix unchanged; the matrix form lives in the object built by
		// the factory below.
		Cyrotor.Diagnostics.Assert(false);

		return matrix;
	}


	public override StartWithTransformationNotABehaviour CreateStartWithTransformationNotABehaviourInstance()
	{
		// A new instance is made on each call; it holds no fields.
		return new StartWithRotationTowardRiverNotABehaviour();
	}

	public class StartWithRotationTowardRiverNotABehaviour : StartWithTransformationNotABehaviour
	{
		/// <summary>
		/// Repeats the behaviour's search without needing a transform. On a match it returns a
		/// matrix with zero translation, the found rotation and unit scale, discarding the incoming
		/// matrix; with no river, or no adjacent river tile, it returns the incoming matrix
		/// unchanged.
		/// </summary>
		public override Matrix4x4 ApplyTransformationToMatrix(int randomValue, Matrix4x4 matrix, WorldPosition worldPosition)
		{
			IGameService gameService = Cyrotor.Unity.Framework.Services.GetService<IGameService>();
			Game game = gameService.Game as Game;
			Diagnostics.Assert(game != null);

			IWorldPositionningService worldPositionningService = game.GetService<IWorldPositionningService>();

			short riverId = worldPositionningService.GetRiverId(worldPosition);
			if (riverId != -1)
			{
				WorldRiver worldRiver = worldPositionningService.GetRiver(riverId);
				if (worldRiver != null)
				{
					for (int riverPositionIndex = 0; riverPositionIndex < worldRiver.RiverPositions.Length; riverPositionIndex++)
					{
						WorldPosition riverPosition = worldRiver.RiverPositions[riverPositionIndex];

						for (int orientationNeighbour = 0; orientationNeighbour < 6; orientationNeighbour++)
						{
							WorldPosition neighbourPosition = worldPositionningService.GetNeighbourTile(worldPosition, (WorldOrientation)orientationNeighbour, 1);
							if (neighbourPosition.IsValid == false)
								continue;

							if (neighbourPosition == riverPosition)
							{
								Vector3 worldPositionReal = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)worldPosition.Row, (int)worldPosition.Column);
								Vector3 neighbourWorldPositionReal = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)riverPosition.Row, (int)riverPosition.Column);

								Vector3 worldToNeighbour = neighbourWorldPositionReal - worldPositionReal;
								worldToNeighbour.Normalize();
								Vector3 transformationVector = new Vector3(worldToNeighbour.x, 0f, worldToNeighbour.z);

								Quaternion rotationQuaternion = Quaternion.LookRotation(transformationVector);
								Vector3 scale = new Vector3(1f, 1f, 1f);
								return Matrix4x4.TRS(Vector3.zero, rotationQuaternion, scale);
							}
						}
					}
				}
			}

			return matrix;
		}
	}
}
