/*
 * Placement cursor attribute whose Type property resolves to
 * FreeDistrictImprovementWorldPlacementCursor.
 */
using System;
using Cyrotor;

public class FreeDistrictImprovementWorldPlacementCursorAttribute : WorldPlacementCursorAttribute
{
	public FreeDistrictImprovementWorldPlacementCursorAttribute()
	{
	}
	public override Type Type
	{
		get
		{
			return typeof(FreeDistrictImprovementWorldPlacementCursor);
		}
	}
}
