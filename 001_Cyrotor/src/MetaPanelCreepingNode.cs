/*
 * Drives the screen shown for a selected creeping node. It binds the node, shows the map label
 * layers and, only for the owning empire's player, a node info panel, and it turns button
 * callbacks into destroy and buyout orders. Bind must run before OnShow, which reads Node. When no
 * game is loaded yet, Bind stores the node, and a coroutine repeats the bind once the game exists.
 * Hiding and unloading call Unbind, which detaches the upgrade handler, and unloading the game
 * hides a visible screen.
 */
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.View;
using System;
using System.Collections;
using UnityEngine;

public class MetaPanelCreepingNode : MetaPanel
{
	/// <summary>
	/// Handle of the pending deferred bind. While it is non-null, further Binds without a game
	/// start no second coroutine and do not replace the node already stored for it.
	/// </summary>
	private UnityCoroutine asyncBinding;

	private CreepingNode asyncBindingNode;

	private CreepingNodeInfoPanel nodeInfoPanel;

	public CreepingNode Node { get; private set; }

	protected bool IsOtherEmpire { get; set; }

	public override void Bind(params object[] parameters)
	{
		base.Bind(parameters);
		// Binding again, as showing the screen again does, first releases the previous binding.
		if (this.Node != null)
		{
			this.Unbind();
		}
		CreepingNode creepingNode = parameters[0] as CreepingNode;
		if (creepingNode == null)
		{
			Diagnostics.LogWarning("Creeping node selection is null.");
			return;
		}
		this.Node = creepingNode;
		// The handler is attached before the game check, so a deferred bind still receives upgrade
		// refreshes.
		this.Node.OnUpgradeComplete += this.OnUpgradeComplete;
		if (base.Game == null)
		{
			if (this.asyncBinding == null)
			{
				this.asyncBindingNode = creepingNode;
				this.asyncBinding = UnityCoroutine.StartCoroutine(this, this.BindAsync(), null);
				// If the coroutine already finished when it was started, the handle is cleared so
				// that a stale handle does not block the next deferred bind.
				if (this.asyncBinding.IsFinished)
				{
					this.asyncBinding = null;
				}
			}
			return;
		}
		// Reached only once a game is loaded. The info panel is bound here but is shown only by
		// OnShow.
		this.nodeInfoPanel.Bind(this.Node);
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		// The info panel is shown only to the node's owner, so for other empires only the base
		// content is refreshed.
		if (this.nodeInfoPanel.IsVisible)
		{
			this.nodeInfoPanel.RefreshContent();
		}
	}

	public override void Unbind()
	{
		if (this.Node != null)
		{
			this.Node.OnUpgradeComplete -= this.OnUpgradeComplete;
			this.nodeInfoPanel.Unbind();
		}
		this.Node = null;
		base.Unbind();
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.nodeInfoPanel = base.GuiService.GetGuiPanel<CreepingNodeInfoPanel>();
		this.nodeInfoPanel.Load();
	}

	protected override IEnumerator OnHide(bool instant)
	{
		if (this.nodeInfoPanel.IsVisible)
		{
			this.nodeInfoPanel.Hide(instant);
		}
		// Unbinding here drops the upgrade handler, so a hidden screen no longer refreshes when
		// the node upgrades.
		this.Unbind();
		yield return base.OnHide(instant);
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		base.GuiService.Show(typeof(CurrentQuestPanel), new object[0]);
		base.GuiService.Show(typeof(CityLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(CampLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(ArmyLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(VillageLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(FortressLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(PointOfInterestLayerPanel), new object[0]);
		base.GuiService.Show(typeof(DeviceLayerPanel), new object[0]);
		base.GuiService.Show(typeof(KaijuGarrisonLabelLayerPanel), new object[0]);
		base.GuiService.Show(typeof(CreepingNodeConstructionLabelLayerPanel), new object[0]);
		IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		// The info panel appears only when the active player's empire owns the node. A missing
		// repository or controller also keeps it hidden. Node must already be bound at this point.
		if (playerControllerRepository != null && playerControllerRepository.ActivePlayerController != null && playerControllerRepository.ActivePlayerController.Empire == this.Node.Empire)
		{
			this.nodeInfoPanel.Show(parameters);
		}
		this.RefreshContent();
		yield break;
	}

	protected override void OnUnload()
	{
		// Unbind runs first because it unbinds the info panel, and that panel is unloaded on the
		// next line.
		this.Unbind();
		this.nodeInfoPanel.Unload();
		base.OnUnload();
	}

	protected override void OnUnloadGame(IGame game)
	{
		if (base.IsVisible)
		{
			// An instant hide goes through OnHide, which unbinds the node before the game is
			// unloaded.
			this.Hide(true);
		}
		base.OnUnloadGame(game);
	}

	private IEnumerator BindAsync()
	{
		while (base.Game == null)
		{
			yield return null;
		}
		// The handle is cleared before rebinding so a later bind made without a game can start a
		// new wait. With the game now present, the Bind call below takes the direct path.
		this.asyncBinding = null;
		if (this.asyncBindingNode != null)
		{
			this.Bind(new object[]
			{
				this.asyncBindingNode
			});
			this.asyncBindingNode = null;
		}
		yield break;
	}

	private void OnUpgradeComplete(object sender, EventArgs e)
	{
		this.RefreshContent();
	}

	private void OnDestroyNodeCB(GameObject obj)
	{
		// This only asks the player to confirm. The answer arrives in
		// OnPostOrderDestroyCreepingNode, and nothing happens on No.
		MessagePanel.Instance.Show("%ConfirmOrderDestroyCreepingNode", "%Confirmation", MessagePanelButtons.YesNo, new MessagePanel.EventHandler(this.OnPostOrderDestroyCreepingNode), MessagePanelType.INFORMATIVE, new MessagePanelButton[0]);
	}

	private void OnPostOrderDestroyCreepingNode(object sender, MessagePanelResultEventArgs e)
	{
		if (e.Result == MessagePanelResult.Yes)
		{
			IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
			if (playerControllerRepository != null && playerControllerRepository.ActivePlayerController != null)
			{
				// The order names the node by its empire's index and its GUID, and it is posted
				// through the active player controller.
				OrderDestroyCreepingNode order = new OrderDestroyCreepingNode(this.Node.Empire.Index, this.Node.GUID);
				playerControllerRepository.ActivePlayerController.PostOrder(order);
			}
			// The cursor returns to the world cursor on every Yes, even when no controller was
			// found to post the order.
			Services.GetService<ICursorService>().ChangeCursorBack(typeof(WorldCursor), new object[0]);
		}
	}

	private void OnBuyoutNodeCB(GameObject obj)
	{
		// Unlike destroy, buyout asks for no confirmation and posts its order at once.
		IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		if (playerControllerRepository != null && playerControllerRepository.ActivePlayerController != null)
		{
			OrderBuyoutCreepingNode order = new OrderBuyoutCreepingNode(this.Node.Empire.Index, this.Node.GUID);
			playerControllerRepository.ActivePlayerController.PostOrder(order);
		}
	}
}
