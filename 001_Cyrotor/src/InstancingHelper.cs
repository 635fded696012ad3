using UnityEngine;

/// <summary>
/// Spawns the instances of a prefab's meshes in a patch's blocks.
/// </summary>
public static class InstancingHelper
{
	/// <summary>
	/// Adds an instance at the position, relative to the patch, to each of the two blocks.
	/// </summary>
	public static void SpawnOnePrefab(AbstractTerrainPatchRenderer patchRenderer, WorldViewTechnique worldViewTechnique, object graphicData, Vector3 position, int row, int column, object context, PrimitiveLayerMask primitiveLayerMask, ref InstanciedMeshBlock instanciedMeshBlock, PrimitiveLayerMask secondPrimitiveLayerMask, ref InstanciedMeshBlock secondInstanciedMeshBlock, bool randomRotation, int randomSeed, int variant)
	{
		instanciedMeshBlock.Positions.Add(position);
		secondInstanciedMeshBlock.Positions.Add(position);
	}
}
