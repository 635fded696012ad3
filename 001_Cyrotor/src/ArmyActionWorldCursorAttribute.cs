using System;

/// <summary>
/// Names the world cursor that an army action opens to pick its target.
/// </summary>
public class ArmyActionWorldCursorAttribute : WorldPlacementCursorAttribute
{
	private readonly Type type;

	public ArmyActionWorldCursorAttribute(Type type)
	{
		this.type = type;
	}

	public override Type Type
	{
		get
		{
			return this.type;
		}
	}
}
