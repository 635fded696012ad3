using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;

/// <summary>
/// The turn ends for the client: the agencies' client turn-end methods run, the turn's end goes
/// out as an event, and the server hears that the client's turn ended. The client waits here
/// until the server begins the next turn.
/// </summary>
public class GameClientState_Turn_End : GameClientState
{
	public GameClientState_Turn_End(GameClient gameClient) : base(gameClient)
	{
	}

	public override IEnumerator Begin(params object[] parameters)
	{
		Game game = base.GameClient.Game;
		Diagnostics.Log("[GameClient] Turn {0} ends.", game.Turn);
		yield return AgencyTurnMethods.Run(game, base.GetType().Name, "GameClientState_Turn_End_", "GameClient_Turn_End_");
		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventEndTurn(game.Turn));
		}
		Cyrotor.Unity.Messaging.Message message = new GameClientStateMessage(typeof(GameClientState_Turn_End).Name);
		base.GameClient.SendMessageToServer(ref message);
	}
}
