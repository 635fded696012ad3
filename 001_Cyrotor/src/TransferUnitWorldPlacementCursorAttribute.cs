using System;

/// <summary>
/// Binds the unit transfer cursor type to this placement attribute.
/// </summary>
public class TransferUnitWorldPlacementCursorAttribute : WorldPlacementCursorAttribute
{
	public override Type Type
	{
		get
		{
			return typeof(TransferUnitWorldPlacementCursor);
		}
	}
}
