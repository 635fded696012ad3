/// <summary>
/// Client connection states; ConnectedToServer is 0, so a default-initialised value reads as
/// connected.
/// </summary>
public enum GameClientConnectionState
{
	ConnectedToServer,
	ConnectingToServer,
	ConnectionToServerHasFailed,
	ConnectionToServerHasTimedOut,
	AuthenticatingToServer,
	AuthenticatedToServer,
	AuthenticationHasFailed,
	DisconnectedFromServer,
	ConnectingToServerRetry,
}
