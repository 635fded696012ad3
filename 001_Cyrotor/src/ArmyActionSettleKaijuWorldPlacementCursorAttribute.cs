/*
 * Attribute whose Type resolves to the settle-kaiju placement cursor class.
 */
using System;

public class ArmyActionSettleKaijuWorldPlacementCursorAttribute : WorldPlacementCursorAttribute
{
	public override Type Type
	{
		get
		{
			return typeof(ArmyActionSettleKaijuWorldPlacementCursor);
		}
	}
}
