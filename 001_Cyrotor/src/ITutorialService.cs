using Cyrotor.Unity.Framework;

/// <summary>
/// The tutorial's values, by name.
/// </summary>
public interface ITutorialService : IService
{
	bool TryGetValue<T>(StaticString name, out T value);

	/// <summary>
	/// Gets the value of that name, or the default value when there is none.
	/// </summary>
	T GetValue<T>(StaticString name, T defaultValue);
}
