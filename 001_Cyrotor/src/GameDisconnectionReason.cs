/*
 * Reasons a game disconnected; Default is 0, GameHasEnded counts up to 9, and _Debug is fixed at
 * 255.
 */
using Cyrotor.Xml.Serialization;
using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.Session;
using Cyrotor.Unity.Game;

public enum GameDisconnectionReason
{
	Default,
	ClientLeft,
	HostLeft,
	SteamFailure,
	P2PFailure,
	SteamServerFailure,
	AuthFailure,
	TimedOut,
	Desync,
	GameHasEnded,
	_Debug = 255
}
