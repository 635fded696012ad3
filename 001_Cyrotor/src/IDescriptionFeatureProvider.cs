/// <summary>
/// Contract for anything that exposes a description string.
/// </summary>
public
interface IDescriptionFeatureProvider
{
    string Description { get; }
}
