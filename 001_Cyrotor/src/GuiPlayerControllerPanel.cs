using System;
using System.Collections;
using Cyrotor.Unity.Game;

/// <summary>
/// A panel of the active player's empire: once the game is loaded, it is bound to the empire of
/// the active player controller, and bound again when another controller becomes the active one.
/// </summary>
public class GuiPlayerControllerPanel : GuiPanel
{
	private IPlayerControllerRepositoryService playerControllerRepositoryService;

	public Empire Empire { get; private set; }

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
		this.playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		this.playerControllerRepositoryService.ActivePlayerControllerChange += this.PlayerControllerRepositoryService_ActivePlayerControllerChange;
		if (this.playerControllerRepositoryService.ActivePlayerController != null)
		{
			this.Bind(this.playerControllerRepositoryService.ActivePlayerController.Empire as Empire);
		}
	}

	protected override void OnUnloadGame(IGame game)
	{
		if (this.playerControllerRepositoryService != null)
		{
			this.playerControllerRepositoryService.ActivePlayerControllerChange -= this.PlayerControllerRepositoryService_ActivePlayerControllerChange;
			this.playerControllerRepositoryService = null;
		}
		base.OnUnloadGame(game);
	}

	private void PlayerControllerRepositoryService_ActivePlayerControllerChange(object sender, ActivePlayerControllerChangeEventArgs e)
	{
		if (this.Empire != null)
		{
			this.Unbind();
		}
		if (e.ActivePlayerController != null)
		{
			this.Bind(e.ActivePlayerController.Empire as Empire);
		}
	}
}
