/*
 * Client message IDs in numbered blocks; unset members count up from the previous one, so
 * LeaveGame is 2002 and State 2103.
 */
using Cyrotor.Unity.Session;
using Cyrotor.Unity.Game;

public enum GameClientMessageID
{
	InitiateConnection = 2001,
	LeaveGame,
	AuthTicket = 2010,
	PostOrder = 2101,
	PostOrderResponse,
	State,
	Chat = 2201,
	DownloadGame = 2301,
	GameDiagnosticsInfo = 2901,
	DumpDownloadResponse,
	Ping = 2990,
}
