using System.Collections;

/// <summary>
/// The players play their turn, until it is ended through the end turn service; the AI plays the
/// empires it is given, ticked once a frame.
/// </summary>
public class GameClientState_Turn_Main : GameClientState
{
	public GameClientState_Turn_Main(GameClient gameClient) : base(gameClient)
	{
	}

	public override IEnumerator Run()
	{
		AIScheduler aiScheduler = base.GameClient.Game.Services.GetService<AIScheduler>();
		while (aiScheduler != null)
		{
			aiScheduler.Tick();
			yield return null;
		}
	}
}
