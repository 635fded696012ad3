/*
 * Attribute whose Type resolves to the resettle placement cursor class.
 */
using System;

public class ArmyActionResettleWorldPlacementCursorAttribute : WorldPlacementCursorAttribute
{
	public override Type Type
	{
		get
		{
			return typeof(ArmyActionResettleWorldPlacementCursor);
		}
	}
}
