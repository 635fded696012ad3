/*
 * Runs the battle screen HUD for one Encounter. Bind takes the encounter, waiting in a coroutine
 * until the game exists, and subscribes to its events. Those events mostly just set NeedRefresh,
 * so the refresh loop later calls RefreshContent. RefreshContent reads the encounter state and
 * phase and shows one of the deployment, targeting or resolution sub-panels next to the unit
 * queue, unbinding and hiding the others. Two unit cards made from a prefab in OnLoad show a
 * friendly and an enemy unit. OnShow and OnHide hide and restore world-map overlays and the
 * end-turn lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using UnityEngine;

public class MetaPanelBattle : MetaPanel
{
	public List<Contender> PlayerContenders { get; private set; }
	/// <summary>
	/// The setter moves the three event subscriptions from the old encounter to the new one, so
	/// assigning null detaches every handler. Unbind relies on that. Assign through this property
	/// rather than the field, or handlers stay attached to a stale encounter and keep setting
	/// NeedRefresh.
	/// </summary>
	public Encounter Encounter
	{
		get
		{
			return this.encounter;
		}
		private set
		{
			if (this.encounter != null)
			{
				this.encounter.ContenderStateChange -= this.Encounter_ContenderStateChange;
				this.encounter.ContenderCollectionChange -= this.Encounter_ContenderCollectionChange;
				this.encounter.EncounterStateChange -= this.Encounter_EncounterStateChange;
			}
			this.encounter = value;
			if (this.encounter != null)
			{
				this.encounter.EncounterStateChange += this.Encounter_EncounterStateChange;
				this.encounter.ContenderCollectionChange += this.Encounter_ContenderCollectionChange;
				this.encounter.ContenderStateChange += this.Encounter_ContenderStateChange;
			}
		}
	}

	/// <summary>
	/// Null until OnLoadGame fetches the player controller repository, and null again after
	/// OnUnloadGame clears it.
	/// </summary>
	public Empire Empire
	{
		get
		{
			if (this.playerControllerRepositoryService != null)
			{
				return this.playerControllerRepositoryService.ActivePlayerController.Empire as Empire;
			}
			return null;
		}
	}
	public GameObject ParentObject;
	public Transform BattleUnitCardPrefab;
	public BattleStateMessagePanel BattleStateMessagePanel;
	public BattleDeploymentPanel BattleDeploymentPanel;
	public BattleTargetingPanel BattleTargetingPanel;
	public BattleResolutionPanel BattleResolutionPanel;
	public BattleUnitsQueuePanel BattleUnitsQueuePanel;
	public AttackResultPanel AttackResultPanel;
	public SpellsBannerPanel SpellsBannerPanel;
	public AgeTransform MyBattleUnitCardAnchor;
	public AgeTransform TheirBattleUnitCardAnchor;
	public AgeTransform TooltipAnchor;
	/// <summary>
	/// Left-hand card, created in OnLoad under MyBattleUnitCardAnchor. It shows the initiative-side
	/// unit in SelectBattleUnit and the active player's own unit in ShowBattleUnitCard.
	/// </summary>
	private BattleUnitCard myBattleUnitCard;
	private BattleUnitCard theirBattleUnitCard;
	private WorldEncounter WorldEncounter { get; set; }
	private Encounter encounter;
	/// <summary>
	/// Handle of a pending BindAsync. While it is non-null, further Bind calls made before the game
	/// exists only return and start no second coroutine.
	/// </summary>
	private UnityCoroutine binding;
	/// <summary>
	/// Encounter held for BindAsync to bind once Game is available; cleared after that bind.
	/// </summary>
	private Encounter bindingEncounter;
	/// <summary>
	/// Set in Bind when the shared content check passes, read in OnHide; it keeps the previous
	/// battle's value otherwise.
	/// </summary>
	private bool WereNodePanelsHidden { get; set; }
	private IDownloadableContentService DownloadableContentService { get; set; }
	private IPlayerControllerRepositoryService playerControllerRepositoryService;
	
	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		// Update the gui
		this.GuiService.Show(typeof(CurrentQuestPanel));
		this.GuiService.Hide(typeof(CityLabelLayerPanel));
		this.GuiService.Hide(typeof(CampLabelLayerPanel));
		this.GuiService.Hide(typeof(DryDockLabelLayerPanel));
		this.GuiService.Hide(typeof(VillageLabelLayerPanel));
		this.GuiService.Hide(typeof(FortressLabelLayerPanel));
		this.GuiService.Hide(typeof(ArmyLabelLayerPanel));
		this.GuiService.Hide(typeof(PointOfInterestLayerPanel));
		this.GuiService.Hide(typeof(DeviceLayerPanel));
		this.GuiService.Hide(typeof(CurrentQuestPanel));
		this.GuiService.Hide(typeof(EmpireBannerPanel));
		this.GuiService.Hide(typeof(KaijuGarrisonLabelLayerPanel));
		this.GuiService.Hide(typeof(CreepingNodeConstructionLabelLayerPanel));

		if(Empire.SimulationObject.Tags.Contains((StaticString)"FactionTraitMimics1"))
			GuiService.GetGuiPanel<CreepingNodesPanel>().Hide(false);

		this.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsHidden = true;
		this.GuiService.Hide(typeof(CreepingNodeImprovementLabelLayerPanel));
		WorldCursor.SelectedRegion = null;

		// Set back to false in OnHide, so the lock only lasts while the battle screen is shown.
		this.GuiService.GetGuiPanel<EndTurnPanel>().UserBattleLock = true;

		// Disable pillars/spells panel as pillars can't be used during battle
		if (DepartmentOfTheInterior.CanInvokePillarsAndSpells(Empire))
		{
			this.GuiService.GetGuiPanel<PillarsBannerPanel>().Hide(false);
			SpellsBannerPanel.Show(Encounter);
		}

		// UseRefreshLoop was enabled in OnLoad, so this makes the loop call RefreshContent, which
		// picks the sub-panel for the encounter's current state right after the screen appears.
		this.NeedRefresh = true;
	}

	protected override IEnumerator OnHide(bool instant)
	{
		// We need to refresh the content on visibility change, so make sure to set the NeedRefresh flag
		// to false ! Otherwise it will be refreshed when it shouldn't.
		this.NeedRefresh = false;
		this.GuiService.GetGuiPanel<EndTurnPanel>().UserBattleLock = false;
		this.BattleStateMessagePanel.Hide(instant);
		this.BattleDeploymentPanel.Hide(instant);
		this.BattleTargetingPanel.Hide(instant);
		this.BattleUnitsQueuePanel.Hide(instant);
		this.BattleResolutionPanel.Hide(instant);
		// The cards go through HideWhenFinishedShowing instead of Hide. The Unbind call below
		// still hides and unbinds any card that is visible at that moment.
		this.myBattleUnitCard.HideWhenFinishedShowing(true);
		this.theirBattleUnitCard.HideWhenFinishedShowing(true);
		this.GuiService.Show(typeof(EmpireBannerPanel), EmpireBannerPanel.Full);
		if (Empire != null && DepartmentOfTheInterior.CanInvokePillarsAndSpells(Empire))
		{
			SpellsBannerPanel.Hide(instant);
			GuiService.GetGuiPanel<PillarsBannerPanel>().Show();
		}
		if(Empire.SimulationObject.Tags.Contains((StaticString)"FactionTraitMimics1"))
		{
			GuiService.GetGuiPanel<CreepingNodesPanel>().Show();
		}
		// OnShow hid the node overlay for every empire, so it comes back for every empire. No need
		// to re-enable panel if user hid it manually at the start of the battle
		if(!WereNodePanelsHidden)
		{
			this.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsHidden = false;
			this.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().Show();
		}
		// Unbinding here detaches the encounter handlers before the base hide runs, so later
		// encounter events cannot set NeedRefresh. Showing the screen again needs a fresh Bind.
		this.Unbind();
		yield return base.OnHide(instant);

	}

	#region Handlers

	private void Encounter_ContenderCollectionChange(object sender, ContenderCollectionChangeEventArgs e)
	{
		this.NeedRefresh = true;
	}

	private void Encounter_ContenderStateChange(object sender, ContenderStateChangeEventArgs e)
	{
		this.NeedRefresh = true;
	}
	
	/// <summary>
	/// BattleHasEnded hands shutdown to ParentObject through Unity SendMessage and does not request
	/// a refresh. Every other state change only sets NeedRefresh.
	/// </summary>
	private void Encounter_EncounterStateChange(object sender, EncounterStateChangeEventArgs e)
	{
		switch (e.EncounterState)
		{
		case EncounterState.BattleHasEnded:
			this.ParentObject.SendMessage("OnShutdownBattle");
			break;
		default:
			this.NeedRefresh = true;
			break;
		}
	}
	#endregion

	#region Event processing

	/// <summary>
	/// Yields once per frame until Game is non-null. It then clears binding before calling Bind, so
	/// Bind takes the normal path instead of deferring again, and it drops bindingEncounter
	/// afterwards. Only the stored encounter is passed on, so Bind sees a single parameter here.
	/// </summary>
	private IEnumerator BindAsync()
	{
		while (this.Game == null)
			yield return null;
		this.binding = null;
		if (this.bindingEncounter != null)
		{
			this.Bind(this.bindingEncounter);
			this.bindingEncounter = null;
		}
	}

	#endregion

	#region Utilities

	/// <summary>
	/// Needs a bound Encounter; its only caller reaches it after checking Encounter for null.
	/// </summary>
	private bool IsInSpectatorMode()
	{
		return this.Encounter.OrderBeginEncounter.Spectator;
	}

	#endregion

	/// <summary>
	/// Presses the launch button if the deployment panel is enabled and visible, and the ready
	/// button if the targeting panel is. If both are visible, both are pressed in that order.
	/// </summary>
	public void AcceptNotification()
	{
		if (this.BattleDeploymentPanel != null && this.BattleDeploymentPanel.AgeTransform != null && this.BattleDeploymentPanel.AgeTransform.Enable && this.BattleDeploymentPanel.AgeTransform.Visible)
		{
			this.AcceptNotification(this.BattleDeploymentPanel.LaunchButton);
		}
		if (this.BattleTargetingPanel != null && this.BattleTargetingPanel.AgeTransform != null && this.BattleTargetingPanel.AgeTransform.Enable && this.BattleTargetingPanel.AgeTransform.Visible)
		{
			this.AcceptNotification(this.BattleTargetingPanel.ReadyButton);
		}
	}

	/// <summary>
	/// Simulates a click by sending OnActivateMethod to OnActivateObject, with the button's
	/// gameObject as the argument. Nothing happens unless the button is enabled and visible and has
	/// both a target and a non-empty method name.
	/// </summary>
	public void AcceptNotification(AgeControlButton button)
	{
		if (button != null && button.AgeTransform != null && button.AgeTransform.Enable && button.AgeTransform.Visible && button.OnActivateObject != null && !string.IsNullOrEmpty(button.OnActivateMethod))
		{
			button.OnActivateObject.SendMessage(button.OnActivateMethod, button.gameObject);
		}
	}

	/// <summary>
	/// parameters[0] is the encounter and parameters[2] an optional WorldEncounter; index 1 is not
	/// read here. Binding the encounter already bound returns right after base.Bind. Binding a
	/// different one unbinds the old one first. An empty array therefore acts as a pure unbind,
	/// while a null or non-Encounter first entry logs a warning and leaves nothing bound.
	/// </summary>
	public override void Bind(params object[] parameters)
	{
		base.Bind(parameters);
		Encounter encounter = (parameters.Length > 0) ? parameters[0] as Encounter : null;
		if (this.Encounter != null)
		{
			if (encounter == this.Encounter)
			{
				return;
			}
			this.Unbind();
		}
		if (parameters.Length == 0)
		{
			return;
		}
		if (encounter == null)
		{
			Diagnostics.LogWarning("Encounter selection is null.");
			return;
		}
		// Without a game the bind is deferred. Only the first deferral starts BindAsync; the
		// encounter passed by a later call during the same wait is ignored.
		if (this.Game == null)
		{
			if (this.binding == null)
			{
				this.bindingEncounter = encounter;
				this.binding = UnityCoroutine.StartCoroutine(this, this.BindAsync(), null);
				// BindAsync resets binding itself, but if it has already finished when
				// StartCoroutine returns, that reset ran before this assignment. Clearing the
				// handle here keeps later deferred binds possible.
				if (this.binding.IsFinished)
				{
					this.binding = null;
				}
			}
			return;
		}
		// Going through the property subscribes the encounter's events before the message panel is
		// bound.
		this.Encounter = encounter;

		this.BattleStateMessagePanel.Bind(this.Encounter);
		// Without a third parameter the WorldEncounter from the previous bind is kept. The queue
		// panel receives it when it is shown.
		if (parameters.Length > 2)
		{
			this.WorldEncounter = (parameters[2] as WorldEncounter);
		}
		
		if (DownloadableContentService != null && DownloadableContentService.IsShared(DownloadableContent20.ReadOnlyName))
		{
			// Captured for every empire, so a value from an earlier battle cannot carry over. It is
			// captured here, before OnShow hides the layer, so OnHide knows whether the player had
			// already hidden it.
			WereNodePanelsHidden = GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsHidden;
		}
	}

	public override AgeTransform GetTooltipAnchor()
	{
		return this.TooltipAnchor;
	}

	public override AgeTooltipAnchorMode GetTooltipAnchorMode()
	{
		return AgeTooltipAnchorMode.BOTTOM_CENTER;
	}

	/// <summary>
	/// A cancel counts as handled only while the deployment panel is visible and that panel accepts
	/// it. Otherwise it passes on to other handlers.
	/// </summary>
	public override bool HandleCancelRequest()
	{
		return this.BattleDeploymentPanel.IsVisible && this.BattleDeploymentPanel.HandleCancelRequest();
	}

	/// <summary>
	/// Sub-panels and cards are hidden at once only if an encounter was bound. Setting Encounter to
	/// null then removes its event handlers.
	/// </summary>
	public override void Unbind()
	{
		if (this.Encounter != null)
		{
			this.HideAllPanels(true);
			this.Encounter = null;
		}
		base.Unbind();
	}

	/// <summary>
	/// After UpdateCurrentPanelVisibility has picked the view, at most one sub-panel is refreshed
	/// here, checked in the order deployment, targeting, resolution.
	/// </summary>
	public override void RefreshContent()
	{
		base.RefreshContent();
		this.UpdateCurrentPanelVisibility();
		if (this.BattleDeploymentPanel.IsVisible)
		{
			this.BattleDeploymentPanel.RefreshContent();
		}
		else if (this.BattleTargetingPanel.IsVisible)
		{
			this.BattleTargetingPanel.RefreshContent();
		}
		else if (this.BattleResolutionPanel.IsVisible)
		{
			this.BattleResolutionPanel.RefreshContent();
		}
	}

	/// <summary>
	/// Deployment shows the deployment view only for a non-spectator in the deployment phase. In
	/// progress shows targeting, for non-spectators only, or resolution. For example, a spectator
	/// in the targeting phase returns with no change, so the panels stay as they were. Any other
	/// state hides everything with animation, and a null encounter does nothing.
	/// </summary>
	private void UpdateCurrentPanelVisibility()
	{
		if (this.Encounter != null)
		{
			switch (this.Encounter.EncounterState)
			{
			case EncounterState.Deployment:
				if (!this.IsInSpectatorMode() && this.Encounter.IsInDeploymentPhase())
				{
					this.ShowDeploymentView();
				}
				return;
			case EncounterState.BattleIsInProgress:
				if (this.Encounter.IsInTargetingPhase())
				{
					if (!this.IsInSpectatorMode())
					{
						this.ShowTargetingView();
					}
				}
				else if (this.Encounter.IsInResolutionPhase())
				{
					this.ShowResolutionView();
				}
				return;
			}
			this.HideAllPanels(false);
		}
	}

	/// <summary>
	/// initiative true drives the left card, the "my" queue toggle and the attacker slot; false
	/// drives the right card, the "their" toggle and the defender slot. Reselecting the unit
	/// already shown skips rebuilding the card but still sets the attack result side.
	/// </summary>
	public void SelectBattleUnit(WorldBattleUnit worldBattleUnit, bool initiative)
	{
		if (initiative)
		{
			if (myBattleUnitCard.WorldBattleUnit != worldBattleUnit)
			{
				this.InstantHideUnitCard(this.myBattleUnitCard);
				this.ShowUnitCard(this.myBattleUnitCard, worldBattleUnit);
				this.BattleUnitsQueuePanel.ToggleMyBattleUnit(worldBattleUnit, true);
			}
			this.AttackResultPanel.Attacker = worldBattleUnit;
		}
		else
		{
			if (this.theirBattleUnitCard.WorldBattleUnit != worldBattleUnit)
			{
				this.InstantHideUnitCard(this.theirBattleUnitCard);
				this.ShowUnitCard(this.theirBattleUnitCard, worldBattleUnit);
				this.BattleUnitsQueuePanel.ToggleTheirBattleUnit(worldBattleUnit, true);
			}
			this.AttackResultPanel.Defender = worldBattleUnit;
		}
	}

	/// <summary>
	/// Acts only if the card still shows this unit. An unselect for a unit that a later selection
	/// has replaced leaves the newer card, toggle and attack result untouched.
	/// </summary>
	public void UnselectBattleUnit(WorldBattleUnit worldBattleUnit, bool initiative)
	{
		if (initiative)
		{
			if (this.myBattleUnitCard.WorldBattleUnit == worldBattleUnit)
			{
				this.InstantHideUnitCard(this.myBattleUnitCard);
				this.BattleUnitsQueuePanel.ToggleMyBattleUnit(worldBattleUnit, false);
				this.AttackResultPanel.Attacker = null;
			}
		}
		else
		{
			if (this.theirBattleUnitCard.WorldBattleUnit == worldBattleUnit)
			{
				this.InstantHideUnitCard(this.theirBattleUnitCard);
				this.BattleUnitsQueuePanel.ToggleTheirBattleUnit(worldBattleUnit, false);
				this.AttackResultPanel.Defender = null;
			}
		}
	}

	/// <summary>
	/// Picks the side by the unit's garrison owner compared with the active player's empire, not by
	/// initiative. Unlike SelectBattleUnit it leaves the queue toggles and the attack result panel
	/// unchanged.
	/// </summary>
	public void ShowBattleUnitCard(WorldBattleUnit worldBattleUnit)
	{
		Empire empire = this.playerControllerRepositoryService.ActivePlayerController.Empire as Empire;
		if (worldBattleUnit.Unit.Garrison.Empire == empire)
		{
			if (this.myBattleUnitCard.WorldBattleUnit != worldBattleUnit)
			{
				this.InstantHideUnitCard(this.myBattleUnitCard);
				this.ShowUnitCard(this.myBattleUnitCard, worldBattleUnit);
			}
		}
		else if (this.theirBattleUnitCard.WorldBattleUnit != worldBattleUnit)
		{
			this.InstantHideUnitCard(this.theirBattleUnitCard);
			this.ShowUnitCard(this.theirBattleUnitCard, worldBattleUnit);
		}
	}

	/// <summary>
	/// Hides the card only if it currently shows this unit, using the same owner test as
	/// ShowBattleUnitCard.
	/// </summary>
	public void HideBattleUnitCard(WorldBattleUnit worldBattleUnit)
	{
		Empire empire = this.playerControllerRepositoryService.ActivePlayerController.Empire as Empire;
		if (worldBattleUnit.Unit.Garrison.Empire == empire)
		{
			if (this.myBattleUnitCard.WorldBattleUnit == worldBattleUnit)
			{
				this.InstantHideUnitCard(this.myBattleUnitCard);
			}
		}
		else if (this.theirBattleUnitCard.WorldBattleUnit == worldBattleUnit)
		{
			this.InstantHideUnitCard(this.theirBattleUnitCard);
		}
	}

	/// <summary>
	/// Turns on the refresh loop that NeedRefresh depends on, loads the sub-panels, and makes the
	/// two cards from one prefab. The right card is switched to the right side, and both start
	/// hidden. If either instantiation fails, neither card field is set and an error is logged.
	/// </summary>
	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.UseRefreshLoop = true;
		this.BattleStateMessagePanel.Load();
		this.BattleDeploymentPanel.Load();
		this.BattleTargetingPanel.Load();
		this.BattleUnitsQueuePanel.Load();
		this.BattleResolutionPanel.Load();
		this.DownloadableContentService = Services.GetService<IDownloadableContentService>();
		AgeTransform myBattleUnitCardTransform = this.MyBattleUnitCardAnchor.InstanciateChild(this.BattleUnitCardPrefab, "LeftBattleUnitCard");
		AgeTransform theirBattleUnitCardTransform = this.TheirBattleUnitCardAnchor.InstanciateChild(this.BattleUnitCardPrefab, "RightBattleUnitCard");
		if (myBattleUnitCardTransform != null && theirBattleUnitCardTransform != null)
		{
			this.myBattleUnitCard = myBattleUnitCardTransform.GetComponent<BattleUnitCard>();
			this.theirBattleUnitCard = theirBattleUnitCardTransform.GetComponent<BattleUnitCard>();
			this.myBattleUnitCard.Load();
			this.theirBattleUnitCard.Load();
			this.theirBattleUnitCard.SetRightSide();
			this.myBattleUnitCard.Hide(true);
			this.theirBattleUnitCard.Hide(true);
		}
		else
		{
			Diagnostics.LogError("Could not instanciate BattleUnitCard using prefab {0}", this.BattleUnitCardPrefab.name);
		}
	}

	/// <summary>
	/// The repository service exists only once a game is loaded; Empire, ShowBattleUnitCard and
	/// HideBattleUnitCard read the active player through it.
	/// </summary>
	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
	}

	/// <summary>
	/// Unbinds first so that HideAllPanels runs while the sub-panels and cards are still loaded,
	/// then unloads them.
	/// </summary>
	protected override void OnUnload()
	{
		this.Unbind();
		this.BattleDeploymentPanel.Unload();
		this.BattleTargetingPanel.Unload();
		this.BattleUnitsQueuePanel.Unload();
		this.BattleResolutionPanel.Unload();
		this.BattleStateMessagePanel.Unload();
		this.myBattleUnitCard.Unload();
		this.theirBattleUnitCard.Unload();
		this.DownloadableContentService = null;
		base.OnUnload();
	}

	/// <summary>
	/// The panel is hidden at once, if visible, before the repository service is cleared.
	/// </summary>
	protected override void OnUnloadGame(IGame game)
	{
		if (this.IsVisible)
		{
			this.Hide(true);
		}
		this.playerControllerRepositoryService = null;
		base.OnUnloadGame(game);
	}

	/// <summary>
	/// A card that is not visible is left as it is, binding included.
	/// </summary>
	private void InstantHideUnitCard(BattleUnitCard battleUnitCard)
	{
		if (battleUnitCard.IsVisible)
		{
			battleUnitCard.Hide(true);
			battleUnitCard.Unbind();
		}
	}

	/// <summary>
	/// Each visible sub-panel and card is unbound and then hidden, and those already hidden are
	/// skipped. The battle state message panel is not touched here.
	/// </summary>
	private void HideAllPanels(bool instant = false)
	{
		if (this.BattleDeploymentPanel.IsVisible)
		{
			this.BattleDeploymentPanel.Unbind();
			this.BattleDeploymentPanel.Hide(instant);
		}
		if (this.BattleTargetingPanel.IsVisible)
		{
			this.BattleTargetingPanel.Unbind();
			this.BattleTargetingPanel.Hide(instant);
		}
		if (this.BattleResolutionPanel.IsVisible)
		{
			this.BattleResolutionPanel.Unbind();
			this.BattleResolutionPanel.Hide(instant);
		}
		if (this.BattleUnitsQueuePanel.IsVisible)
		{
			this.BattleUnitsQueuePanel.Unbind();
			this.BattleUnitsQueuePanel.Hide(instant);
		}
		if (this.myBattleUnitCard.IsVisible)
		{
			this.myBattleUnitCard.Unbind();
			this.myBattleUnitCard.Hide(instant);
		}
		if (this.theirBattleUnitCard.IsVisible)
		{
			this.theirBattleUnitCard.Unbind();
			this.theirBattleUnitCard.Hide(instant);
		}
	}

	/// <summary>
	/// Panels are bound and shown only when not yet visible, so repeated refreshes refresh them
	/// without rebinding. The queue is editable here, and both unit cards are closed.
	/// </summary>
	private void ShowDeploymentView()
	{
		if (!this.BattleDeploymentPanel.IsVisible)
		{
			this.BattleDeploymentPanel.Bind(this.Encounter);
			this.BattleDeploymentPanel.Show(new object[0]);
		}
		this.BattleDeploymentPanel.RefreshContent();
		if (this.BattleTargetingPanel.IsVisible)
		{
			this.BattleTargetingPanel.Unbind();
			this.BattleTargetingPanel.Hide(false);
		}
		if (this.BattleResolutionPanel.IsVisible)
		{
			this.BattleResolutionPanel.Unbind();
			this.BattleResolutionPanel.Hide(false);
		}
		if (!this.BattleUnitsQueuePanel.IsVisible)
		{
			this.BattleUnitsQueuePanel.Bind(this.WorldEncounter, this);
			this.BattleUnitsQueuePanel.Show(new object[0]);
		}
		this.BattleUnitsQueuePanel.RefreshContent();
		this.BattleUnitsQueuePanel.SetReadOnly(false);
		if (myBattleUnitCard.IsVisible)
		{
			this.myBattleUnitCard.Unbind();
			this.myBattleUnitCard.Hide(false);
		}
		if (theirBattleUnitCard.IsVisible)
		{
			this.theirBattleUnitCard.Unbind();
			this.theirBattleUnitCard.Hide(false);
		}		
		if (DepartmentOfTheInterior.CanInvokePillarsAndSpells(Empire))
			SpellsBannerPanel.RefreshContent();
	}

	/// <summary>
	/// Same pattern as deployment, but the unit cards are left as they are, so selections made
	/// while targeting stay on screen.
	/// </summary>
	private void ShowTargetingView()
	{
		if (this.BattleDeploymentPanel.IsVisible)
		{
			this.BattleDeploymentPanel.Unbind();
			this.BattleDeploymentPanel.Hide(false);
		}
		if (!this.BattleTargetingPanel.IsVisible)
		{
			this.BattleTargetingPanel.Bind(this.Encounter);
			this.BattleTargetingPanel.Show(new object[0]);
		}
		this.BattleTargetingPanel.RefreshContent();
		if (this.BattleResolutionPanel.IsVisible)
		{
			this.BattleResolutionPanel.Unbind();
			this.BattleResolutionPanel.Hide(false);
		}
		if (!this.BattleUnitsQueuePanel.IsVisible)
		{
			this.BattleUnitsQueuePanel.Bind(this.WorldEncounter, this);
			this.BattleUnitsQueuePanel.Show(new object[0]);
		}
		this.BattleUnitsQueuePanel.RefreshContent();
		this.BattleUnitsQueuePanel.SetReadOnly(false);
		if (DepartmentOfTheInterior.CanInvokePillarsAndSpells(Empire))
			SpellsBannerPanel.RefreshContent();
	}

	/// <summary>
	/// The queue is made read-only during resolution, unlike the editable queue in deployment and
	/// targeting.
	/// </summary>
	private void ShowResolutionView()
	{
		if (this.BattleDeploymentPanel.IsVisible)
		{
			this.BattleDeploymentPanel.Unbind();
			this.BattleDeploymentPanel.Hide(false);
		}
		if (this.BattleTargetingPanel.IsVisible)
		{
			this.BattleTargetingPanel.Unbind();
			this.BattleTargetingPanel.Hide(false);
		}
		if (!this.BattleResolutionPanel.IsVisible)
		{
			this.BattleResolutionPanel.Bind(this.Encounter);
			this.BattleResolutionPanel.Show(new object[0]);
		}
		this.BattleResolutionPanel.RefreshContent();
		if (!this.BattleUnitsQueuePanel.IsVisible)
		{
			this.BattleUnitsQueuePanel.Bind(this.WorldEncounter, this);
			this.BattleUnitsQueuePanel.Show(new object[0]);
		}
		this.BattleUnitsQueuePanel.RefreshContent();
		this.BattleUnitsQueuePanel.SetReadOnly(true);
		if (DepartmentOfTheInterior.CanInvokePillarsAndSpells(Empire))
			SpellsBannerPanel.RefreshContent();
	}

	/// <summary>
	/// Binding comes before Show so the card appears with the new unit's data.
	/// </summary>
	private void ShowUnitCard(BattleUnitCard battleUnitCard, WorldBattleUnit worldBattleUnit)
	{
		battleUnitCard.Bind(worldBattleUnit);
		battleUnitCard.Show(new object[0]);
	}
	
	private void OnDyingWorldBattleUnit(WorldBattleUnit worldBattleUnit)
	{
		this.BattleUnitsQueuePanel.RefreshContent();
	}
}
