using System;

/// <summary>
/// What kind of construction a prerequisite check is for.
/// </summary>
[Flags]
public enum ConstructionFlags
{
	None = 0,
	Technology = 1,
}
