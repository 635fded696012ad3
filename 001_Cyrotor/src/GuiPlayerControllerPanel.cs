using System.Collections;
using Cyrotor.Unity.Game;

/// <summary>
/// A panel of the active player: it knows the player's controller once a game is loaded, and is
/// bound to an empire while it shows it.
/// </summary>
public class GuiPlayerControllerPanel : GuiPanel
{
	public Empire Empire { get; private set; }

	public PlayerController PlayerController { get; private set; }

	public virtual void Bind(Empire empire)
	{
		this.Empire = empire;
	}

	public virtual void Unbind()
	{
		this.Empire = null;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.PlayerController = base.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController;
	}

	protected override void OnUnloadGame(IGame game)
	{
		this.PlayerController = null;
		base.OnUnloadGame(game);
	}
}
