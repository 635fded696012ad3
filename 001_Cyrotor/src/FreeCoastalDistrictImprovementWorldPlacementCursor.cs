/*
 * Coastal variant of the free district improvement placement cursor, with no behaviour of its own.
 */
using Cyrotor;
public class FreeCoastalDistrictImprovementWorldPlacementCursor : FreeDistrictImprovementWorldPlacementCursor, IWorldPlacementCursorWithCaption
{
	public FreeCoastalDistrictImprovementWorldPlacementCursor()
	{
	}
}
