using System;

/// <summary>
/// Names the placement cursor that a constructible or an action opens.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public abstract class WorldPlacementCursorAttribute : Attribute
{
	public abstract Type Type { get; }
}
