using System;

/// <summary>
/// Opens the point-of-interest improvement placement cursor.
/// </summary>
public class PointOfInterestImprovementWorldPlacementCursorAttribute : WorldPlacementCursorAttribute
{
	public override Type Type
	{
		get
		{
			return typeof(PointOfInterestImprovementWorldPlacementCursor);
		}
	}
}
