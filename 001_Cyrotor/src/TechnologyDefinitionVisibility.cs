/// <summary>
/// Whether a technology shows in the technology list.
/// </summary>
public enum TechnologyDefinitionVisibility
{
	Visible,
	Hidden,
}
