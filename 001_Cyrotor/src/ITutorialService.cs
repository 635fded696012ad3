using Cyrotor.Unity.Framework;

/// <summary>
/// The tutorial's values, by name.
/// </summary>
public interface ITutorialService : IService
{
	bool TryGetValue<T>(StaticString name, out T value);
}
