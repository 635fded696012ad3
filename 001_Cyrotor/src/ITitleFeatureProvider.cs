/// <summary>
/// Declares a provider exposing a read-only string Title.
/// </summary>
public interface ITitleFeatureProvider
{
	string Title
	{
		get;
	}
}
