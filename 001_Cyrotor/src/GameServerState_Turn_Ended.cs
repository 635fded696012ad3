using System.Collections;

/// <summary>
/// The turn ended on the server: the agencies' server turn-ended methods run, the game goes to
/// the next turn, and it begins.
/// </summary>
public class GameServerState_Turn_Ended : GameServerState
{
	public GameServerState_Turn_Ended(GameServer gameServer) : base(gameServer)
	{
	}

	public override IEnumerator Begin(params object[] parameters)
	{
		yield return AgencyTurnMethods.Run(base.GameServer.Game, base.GetType().Name, "GameServerState_Turn_Ended_", "GameServer_Turn_Ended_");
		base.GameServer.Game.Turn++;
		base.PostStateChange(typeof(GameServerState_Turn_Begin));
	}
}
