using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// The tutorial: while it is on, it locks the actions it has not reached.
/// </summary>
public static class TutorialManager
{
	public static bool IsActivated { get; set; }

	/// <summary>
	/// Gets the running game's tutorial service, or null.
	/// </summary>
	public static ITutorialService GetService()
	{
		IGameService gameService = Services.GetService<IGameService>();
		return (gameService == null || gameService.Game == null) ? null : gameService.Game.Services.GetService<ITutorialService>();
	}
}
