using Cyrotor.Unity.Framework;

/// <summary>
/// Server-based service that manages all ping messages.
/// </summary>
public interface IPingServiceManager : IService
{
	/// <summary>
	/// Handles one ping reply message received by the server.
	/// </summary>
	void ProcessPingResponse(GameServerPingMessage message);
}
