using System.Collections;

/// <summary>
/// A turn begins on the server: the agencies' server turn-begin methods and the diplomacy's run
/// and their orders are handled, then the clients begin the turn.
/// </summary>
public class GameServerState_Turn_Begin : GameServerState
{
	public GameServerState_Turn_Begin(GameServer gameServer) : base(gameServer)
	{
	}

	public override IEnumerator Begin(params object[] parameters)
	{
		yield return AgencyTurnMethods.Run(base.GameServer.Game, base.GetType().Name, "GameServerState_Turn_Begin_", "GameServer_Turn_Begin_");
		IDiplomacyControl diplomacyControl = base.GameServer.Game.Services.GetService<IDiplomacyControl>();
		if (diplomacyControl != null)
		{
			diplomacyControl.OnServerBeginTurn();
		}
		// A frame lets the server handle the orders those methods gave before the clients begin.
		yield return null;
		base.GameServer.PostClientStateChange(typeof(GameClientState_Turn_Begin));
		base.PostStateChange(typeof(GameServerState_Turn_Main));
	}
}
