using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;

/// <summary>
/// A turn begins for the client: the agencies' client turn-begin methods run, the regional
/// effects are registered again, then the turn's beginning goes out as an event, and the players
/// play.
/// </summary>
public class GameClientState_Turn_Begin : GameClientState
{
	public GameClientState_Turn_Begin(GameClient gameClient) : base(gameClient)
	{
	}

	public override IEnumerator Begin(params object[] parameters)
	{
		Game game = base.GameClient.Game;
		Diagnostics.Log("[GameClient] Turn {0} begins.", game.Turn);
		yield return AgencyTurnMethods.Run(game, base.GetType().Name, "GameClientState_Turn_Begin_", "GameClient_Turn_Begin_");
		RegionalEffectsManager regionalEffectsManager = game.Services.GetService<IRegionalEffectsService>() as RegionalEffectsManager;
		if (regionalEffectsManager != null)
		{
			regionalEffectsManager.GameClient_Turn_Begin();
		}
		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventBeginTurn(game.Turn));
		}
		base.PostStateChange(typeof(GameClientState_Turn_Main));
	}
}
