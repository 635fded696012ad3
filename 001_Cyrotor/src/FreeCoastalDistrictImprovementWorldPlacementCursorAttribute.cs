/*
 * Placement cursor attribute whose Type property resolves to
 * FreeCoastalDistrictImprovementWorldPlacementCursor, which links the attribute to that cursor
 * class.
 */
using System;
using Cyrotor;
public class FreeCoastalDistrictImprovementWorldPlacementCursorAttribute : WorldPlacementCursorAttribute
{
	public FreeCoastalDistrictImprovementWorldPlacementCursorAttribute()
	{
	}
	public override Type Type
	{
		get
		{
			return typeof(FreeCoastalDistrictImprovementWorldPlacementCursor);
		}
	}
}
