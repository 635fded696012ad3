/*
 * Placement cursor attribute whose Type property resolves to
 * GarrisonActionMigrateKaijuWorldPlacementCursor.
 */
using System;
using Cyrotor;
public class GarrisonActionMigrateKaijuWorldPlacementCursorAttribute : WorldPlacementCursorAttribute
{
	public GarrisonActionMigrateKaijuWorldPlacementCursorAttribute()
	{
	}
	public override Type Type
	{
		get
		{
			return typeof(GarrisonActionMigrateKaijuWorldPlacementCursor);
		}
	}
}
