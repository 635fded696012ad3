/*
 * Declares a source of four path point colors and of PathPointInstance objects. Instances are
 * requested by type and a variation index that defaults to 0, and are handed back through
 * ReleasePathPointInstance.
 */
using UnityEngine;

public interface IPathPointProvider
{
	Color GetDamageInTerrainOutlineColor();

	Color GetCurrentTurnPathPointColor();

	Color GetInvalidPathPointColor();

	Color GetNextTurnsPathPointColor();

	PathPointInstance GetPathPointInstance(PathPointInstance.PathPointType pathPointType, int variationIndex = 0);

	void ReleasePathPointInstance(PathPointInstance pathPointInstance);
}
