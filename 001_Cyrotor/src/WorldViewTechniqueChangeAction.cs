/// <summary>
/// What happened to the world view's technique.
/// </summary>
public enum WorldViewTechniqueChangeAction
{
	Loaded,
	Releasing,
	Released,
}
