using System;
using Cyrotor.Unity.Framework;

/// <summary>
/// Service to manage the in-game ping.
/// </summary>
public interface IPingService : IService
{
	/// <summary>
	/// Raised each time a new latency measurement is available.
	/// </summary>
	event EventHandler<LatencyRefreshedEventArgs> OnLatencyRefreshed;

	PingResponse LastPingResponse { get; }

	/// <summary>
	/// delta is passed alongside the client and sets the timing used by the ping loop.
	/// </summary>
	void StartPingServer(GameClient gameClient, float delta);

	/// <summary>
	/// Should pair with a preceding StartPingServer.
	/// </summary>
	void StopPingServer();
}
