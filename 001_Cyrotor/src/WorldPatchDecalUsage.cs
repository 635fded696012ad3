/// <summary>
/// What a decal on a world patch marks, which decides the colours its mesh carries.
/// </summary>
public enum WorldPatchDecalUsage
{
	None,
	Road,
	District,
	Fortress,
	CreepingNode
}
