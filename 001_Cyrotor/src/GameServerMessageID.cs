/*
 * Server message IDs in numbered blocks; unset members count up from the previous one, so
 * PostStateChange is 1103 and EndTurnTimer 1105.
 */
using Cyrotor.Unity.Session;
using Cyrotor.Unity.Game;

public enum GameServerMessageID
{
	InitiateConnectionResponse = 1001,
	LeaveGame,
	AuthTicketResponse = 1010,
	PostOrder = 1101,
	PostOrderResponse,
	PostStateChange,
	PlayerUpdate,
	EndTurnTimer,
	Chat = 1201,
	DownloadGameResponse = 1301,
	DownloadDumpRequest = 1901,
	Ping = 1990,
	ClearOrderHistory = 1991,
}
