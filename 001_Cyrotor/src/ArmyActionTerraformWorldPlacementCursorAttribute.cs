using System;

/// <summary>
/// Binds the terraform cursor type to this placement attribute.
/// </summary>
public class ArmyActionTerraformWorldPlacementCursorAttribute : WorldPlacementCursorAttribute
{
	public override Type Type
	{
		get
		{
			return typeof(ArmyActionTerraformWorldPlacementCursor);
		}
	}
}
