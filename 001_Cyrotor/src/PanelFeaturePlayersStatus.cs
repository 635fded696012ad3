/*
 * Shows one status line per player, each filled by a FeaturePlayerStatusItem from the active
 * player's empire. OnLoadGame attaches to the player controller repository and keeps the active
 * controller current through its change event. OnUnloadGame drops both, which also unsubscribes.
 * RefreshContent rebuilds the lines from the player repository and runs on every show.
 */
using System;
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;
using UnityEngine;

public class PanelFeaturePlayersStatus : GuiPanelFeature
{
	public AgeTransform PlayerStatusLineContainer;

	public Transform PlayerStatusLinePrefab;

	private IPlayerControllerRepositoryService playerControllerRepository;

	public PlayerController PlayerController
	{
		get;
		private set;
	}

	public override StaticString InternalName
	{
		get
		{
			return "PlayersStatus";
		}
		protected set
		{
		}
	}

	private IPlayerControllerRepositoryService PlayerControllerRepository
	{
		get
		{
			return this.playerControllerRepository;
		}
		// Swapping repositories moves the event subscription, so the old repository no longer
		// calls back; setting null only unsubscribes.
		set
		{
			if (this.playerControllerRepository != null)
			{
				this.playerControllerRepository.ActivePlayerControllerChange -= this.PlayerControllerRepository_ActivePlayerControllerChange;
			}
			this.playerControllerRepository = value;
			if (this.playerControllerRepository != null)
			{
				this.playerControllerRepository.ActivePlayerControllerChange += this.PlayerControllerRepository_ActivePlayerControllerChange;
			}
		}
	}

	public void RefreshContent()
	{
		IPlayerRepositoryService playerRepository = base.Game.Services.GetService<IPlayerRepositoryService>();
		Diagnostics.Assert(playerRepository != null);
		// The height is reset before one child per player is reserved from the prefab. Each child
		// is then filled by SetupPlayerLine and laid out again.
		this.PlayerStatusLineContainer.Height = 0f;
		this.PlayerStatusLineContainer.ReserveChildren(playerRepository.Count, this.PlayerStatusLinePrefab, "Player");
		this.PlayerStatusLineContainer.RefreshChildrenIList(playerRepository.AsReadOnlyList(), new AgeTransform.RefreshTableItem<Player>(this.SetupPlayerLine), true, false);
		this.PlayerStatusLineContainer.ArrangeChildren();
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.RefreshContent();
		yield break;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.PlayerControllerRepository = base.GameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
		Diagnostics.Assert(this.PlayerControllerRepository != null);
		this.PlayerController = this.PlayerControllerRepository.ActivePlayerController;
		// Waits frame by frame until a controller is assigned, which after this point only the
		// change handler does.
		while (this.PlayerController == null)
		{
			yield return null;
		}
		yield break;
	}

	protected override void OnUnloadGame(global::Cyrotor.Unity.Game.IGame game)
	{
		this.PlayerController = null;
		this.PlayerControllerRepository = null;
		base.OnUnloadGame(game);
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		yield break;
	}

	protected override void OnUnload()
	{
		// The lines created from the prefab are destroyed when the panel unloads.
		this.PlayerStatusLineContainer.DestroyAllChildren();
		base.OnUnload();
	}

	protected virtual void PlayerControllerRepository_ActivePlayerControllerChange(object sender, ActivePlayerControllerChangeEventArgs eventArgs)
	{
		Diagnostics.Assert(eventArgs != null);
		this.PlayerController = eventArgs.ActivePlayerController;
	}

	private void SetupPlayerLine(AgeTransform tableItem, Player player, int index)
	{
		FeaturePlayerStatusItem featurePlayerStatus = tableItem.GetComponent<FeaturePlayerStatusItem>();
		Diagnostics.Assert(featurePlayerStatus != null, "Item is null");
		// Each line is described from the point of view of the active player's empire.
		featurePlayerStatus.RefreshContent(player, this.PlayerController.Empire as Empire, base.GuiService.GuiPanelHelper);
	}
}
