/*
 * Configures the game's runtime: static network ports, a mod directory name and a version string,
 * plus a state machine whose constructor registers the bootstrapper as the initial state and then
 * three further states.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.Session;

public class Runtime : Cyrotor.Unity.Runtime.Runtime
{
	public static ushort SteamPort = 8766;

	public static ushort GamePort = 27015;

	public static ushort QueryPort = 27016;

	public static string ModDir = "endlesslegend";
	
	public static string Version = "1.0.0.0";

	public Runtime()
	{
		base.FiniteStateMachine.RegisterInitialState(new RuntimeState_Bootstrapper());
		base.FiniteStateMachine.RegisterState(new RuntimeState_DownloadableContent12Trailer());
		base.FiniteStateMachine.RegisterState(new RuntimeState_OutGame());
		base.FiniteStateMachine.RegisterState(new RuntimeState_Lobby());
	}
}
