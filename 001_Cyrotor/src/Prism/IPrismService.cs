using Cyrotor.Unity.Framework;

namespace Prism
{
	/// <summary>
	/// The telemetry service; registered once the session GUID is made.
	/// </summary>
	public interface IPrismService : IService
	{
	}
}
