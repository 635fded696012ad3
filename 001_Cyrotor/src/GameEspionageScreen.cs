/*
 * Shows the bound empire's heroes that are infiltrating or have infiltrated a foreign city as a
 * table of spy cards. The player selects one spy, unassigns it, or opens modal panels to pick a
 * hero and a target city. Changes to the intelligence agency's infiltration collection and
 * end-turn client state only set NeedRefresh. RefreshContent then rebuilds the list, keeps or
 * picks a selection, and calls EnforceRadio to sync the toggles, the unassign button and the
 * EspionageActionPanel. Orders go through the active player controller, and the screen stays
 * disabled until OnOrderResponse re-enables it and asks for a refresh. Bind and OnLoadGame must
 * run before RefreshContent, because it uses the agencies and the cached card delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using UnityEngine;

public class GameEspionageScreen : GuiPlayerControllerScreen
{
	public GameEspionageScreen()
	{
		this.EnableCaptureBackgroundOnShow = true;
		this.EnableMenuAudioLayer = true;
		this.EnableNavigation = true;
	}

	/// <summary>
	/// The spy whose card toggle is on, or null. It survives a refresh only if that hero is still
	/// in the spy list.
	/// </summary>
	public Unit SelectedSpy { get; private set; }

	/// <summary>
	/// Hero picked for a new infiltration and waiting for a target city. ValidateHeroChoice sets
	/// it, and OnShow and OnForeignCitySelected clear it.
	/// </summary>
	public Unit SelectedHero { get; private set; }

	/// <summary>
	/// The setter moves the state-change subscription from the old service to the new one, so
	/// replacing the service or setting it to null never leaves a handler on the previous service.
	/// </summary>
	private IEndTurnService EndTurnService
	{
		get
		{
			return this.endTurnService;
		}
		set
		{
			if (this.endTurnService != null)
			{
				this.endTurnService.GameClientStateChange -= this.EndTurnService_GameClientStateChange;
			}
			this.endTurnService = value;
			if (this.endTurnService != null)
			{
				this.endTurnService.GameClientStateChange += this.EndTurnService_GameClientStateChange;
			}
		}
	}

	/// <summary>
	/// RefreshContent and EnforceRadio use both agencies, so Bind must run before them.
	/// </summary>
	public override void Bind(Empire empire)
	{
		if (empire == null)
		{
			throw new ArgumentNullException("empire");
		}
		base.Bind(empire);
		this.departmentOfIntelligence = this.Empire.GetAgency<DepartmentOfIntelligence>();
		if (this.departmentOfIntelligence != null)
		{
			this.departmentOfIntelligence.InfiltrationProcessCollectionChange += this.DepartmentOfIntelligence_InfiltrationProcessCollectionChange;
		}
		this.departmentOfEducation = this.Empire.GetAgency<DepartmentOfEducation>();
		// Marks the content stale so the next refresh rebuilds it from the new empire's agencies.
		this.NeedRefresh = true;
	}

	/// <summary>
	/// A right click goes first to the notification list. If that does not consume it, or on any
	/// other cancel, the screen switches to the world screen, so the result is always true.
	/// </summary>
	public override bool HandleCancelRequest()
	{
		bool handled = false;
		if (Input.GetMouseButtonDown(1))
		{
			handled = base.GuiService.GetGuiPanel<NotificationListPanel>().HandleRightClick();
		}
		if (!handled)
		{
			base.GuiService.GetGuiPanel<GameWorldScreen>().Show(new object[0]);
			handled = true;
		}
		return handled;
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		this.spiesList.Clear();
		// The list is rebuilt from scratch each time, so heroes that stop being spies disappear.
		foreach (Unit unit in this.departmentOfEducation.Heroes)
		{
			InfiltrationProcessus.InfiltrationState heroInfiltrationProcessusState = this.departmentOfIntelligence.GetHeroInfiltrationProcessusState(unit.GUID);
			// Only heroes in the OnGoing or Infiltrated state count as spies.
			if (heroInfiltrationProcessusState == InfiltrationProcessus.InfiltrationState.OnGoing || heroInfiltrationProcessusState == InfiltrationProcessus.InfiltrationState.Infiltrated)
			{
				this.spiesList.Add(unit);
			}
		}
		// Sorting by GUID keeps card order stable between refreshes, whatever order the heroes are
		// enumerated in.
		this.spiesList.Sort((Unit hero1, Unit hero2) => hero1.GUID.CompareTo(hero2.GUID));
		this.ActiveSpiesTable.Height = 0f;
		// Card instances are reserved, then each one is filled through spyRefreshDelegate
		// (SpyRefresh). That delegate is created in OnLoadGame, which must therefore have run
		// first.
		this.ActiveSpiesTable.ReserveChildren(this.spiesList.Count, this.SpyCardPrefab, "SpyCard");
		this.ActiveSpiesTable.RefreshChildrenIList<Unit>(this.spiesList, this.spyRefreshDelegate, true, false);
		this.ActiveSpiesTable.ArrangeChildren();
		this.NoSpiesLabel.AgeTransform.Visible = (this.spiesList.Count == 0);
		// A spy passed to OnShow or kept from a previous refresh is dropped if it no longer
		// qualifies.
		if (!this.spiesList.Contains(this.SelectedSpy))
		{
			this.SelectedSpy = null;
		}
		// Falls back to the first Infiltrated spy in GUID order, never to an OnGoing one. For
		// example, with A (OnGoing) and B (Infiltrated), B is selected; if no spy is Infiltrated,
		// the selection stays null.
		if (this.SelectedSpy == null)
		{
			for (int i = 0; i < this.spiesList.Count; i++)
			{
				if (this.departmentOfIntelligence.GetHeroInfiltrationProcessusState(this.spiesList[i].GUID) == InfiltrationProcessus.InfiltrationState.Infiltrated)
				{
					this.SelectedSpy = this.spiesList[i];
					// Setting i to Count ends the loop after the first match.
					i = this.spiesList.Count;
				}
			}
		}
		this.EnforceRadio();
	}

	public override void Unbind()
	{
		this.departmentOfEducation = null;
		// Unsubscribes before dropping the reference so the agency stops calling into this screen.
		if (this.departmentOfIntelligence != null)
		{
			this.departmentOfIntelligence.InfiltrationProcessCollectionChange -= this.DepartmentOfIntelligence_InfiltrationProcessCollectionChange;
			this.departmentOfIntelligence = null;
		}
		base.Unbind();
	}

	protected override IEnumerator OnInitialize()
	{
		yield return base.OnInitialize();
		this.downloadableContentService = Services.GetService<IDownloadableContentService>();
		yield break;
	}

	protected override IEnumerator OnHide(bool instant)
	{
		// Stops pending refreshes while hidden and closes the action panel along with the screen.
		this.NeedRefresh = false;
		base.GuiService.Hide(typeof(EspionageActionPanel));
		base.GuiService.GetGuiPanel<ControlBanner>().OnHideScreen(GameScreenType.Espionage);
		yield return base.OnHide(instant);
		yield break;
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.UseRefreshLoop = true;
		ButtonAligner[] buttonAligners = base.GetComponentsInChildren<ButtonAligner>();
		for (int i = 0; i < buttonAligners.Length; i++)
		{
			buttonAligners[i].Align();
		}
		yield break;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		// Through the property setter, this also subscribes to client state changes.
		this.EndTurnService = Services.GetService<IEndTurnService>();
		this.spyRefreshDelegate = new AgeTransform.RefreshTableItem<Unit>(this.SpyRefresh);
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		// Without the shared downloadable content, the screen hides itself at once and opens none
		// of its panels.
		if (!this.downloadableContentService.IsShared(DownloadableContent11.ReadOnlyName))
		{
			this.Hide(false);
			yield break;
		}
		base.GuiService.GetGuiPanel<ControlBanner>().OnShowScreen(GameScreenType.Espionage);
		base.GuiService.Show(typeof(EmpireBannerPanel), new object[]
		{
			EmpireBannerPanel.Full
		});
		base.GuiService.Show(typeof(EspionageActionPanel), new object[0]);
		// Runs before the refresh so interaction matches whether orders can currently be sent.
		this.CheckInteractionAllowance();
		this.SelectedHero = null;
		// An optional Unit first parameter preselects that spy; anything else clears the
		// selection. RefreshContent may still replace it.
		if (parameters.Length != 0 && parameters[0] is Unit)
		{
			this.SelectedSpy = (parameters[0] as Unit);
		}
		else
		{
			this.SelectedSpy = null;
		}
		this.ActiveSpiesScrollview.ResetUp();
		this.RefreshContent();
		yield break;
	}

	protected override void OnUnloadGame(IGame game)
	{
		// Hides instantly and releases bindings, the delegate and the end-turn subscription before
		// the base unload.
		this.Hide(true);
		this.Unbind();
		this.spyRefreshDelegate = null;
		this.EndTurnService = null;
		base.OnUnloadGame(game);
	}

	/// <summary>
	/// When orders cannot be sent, the spy group is disabled and drawn at half alpha, action-panel
	/// interaction is disabled, and both selection modals are closed. With no PlayerController,
	/// nothing changes.
	/// </summary>
	private void CheckInteractionAllowance()
	{
		if (base.PlayerController != null)
		{
			bool canSendOrders = base.PlayerController.CanSendOrders();
			this.ActiveSpiesGroup.Enable = canSendOrders;
			this.ActiveSpiesGroup.Alpha = ((!canSendOrders) ? 0.5f : 1f);
			base.GuiService.GetGuiPanel<EspionageActionPanel>().EnableInteraction(canSendOrders);
			if (!canSendOrders)
			{
				HeroSelectionModalPanel heroSelectionModalPanel = base.GuiService.GetGuiPanel<HeroSelectionModalPanel>();
				if (heroSelectionModalPanel.IsVisible)
				{
					heroSelectionModalPanel.Hide(false);
				}
				ForeignCitiesModalPanel foreignCitiesModalPanel = base.GuiService.GetGuiPanel<ForeignCitiesModalPanel>();
				if (foreignCitiesModalPanel.IsVisible)
				{
					foreignCitiesModalPanel.Hide(false);
				}
			}
		}
	}

	private void DepartmentOfIntelligence_InfiltrationProcessCollectionChange(object sender, CollectionChangeEventArgs e)
	{
		// Rebuilding is deferred to the refresh loop instead of done inside the event.
		this.NeedRefresh = true;
	}

	private void EndTurnService_GameClientStateChange(object sender, GameClientStateChangeEventArgs e)
	{
		this.NeedRefresh = true;
		// A client state change can change whether orders are allowed, so that is rechecked
		// immediately.
		this.CheckInteractionAllowance();
	}

	private void EnforceRadio()
	{
		for (int i = 0; i < this.ActiveSpiesTable.GetChildren().Count; i++)
		{
			AgeTransform ageTransform = this.ActiveSpiesTable.GetChildren()[i];
			// Skips hidden or fully transparent cards, such as reserved instances with no spy.
			// Only the card matching SelectedSpy is toggled on.
			if (ageTransform.Visible && ageTransform.Alpha > 0f)
			{
				SpyCard component = ageTransform.GetComponent<SpyCard>();
				component.HeroCard.HeroToggle.State = (component.Spy == this.SelectedSpy);
			}
		}
		// The button starts disabled with the no-selection tooltip. Infiltrated enables it, while
		// OnGoing keeps it disabled with its own tooltip. A lock and then CanUnassignSpy can each
		// disable it again, and each later step overwrites the earlier tooltip.
		bool canUnassign = false;
		this.UnassignLockSymbol.AgeTransform.Visible = false;
		this.UnassignLockValue.AgeTransform.Visible = false;
		AgeTooltip ageTooltip = this.UnassignSpyButton.AgeTransform.AgeTooltip;
		if (ageTooltip != null)
		{
			ageTooltip.Content = "%EspionageUnassignSpyNoSelectionDescription";
		}
		if (this.SelectedSpy != null)
		{
			InfiltrationProcessus.InfiltrationState heroInfiltrationProcessusState = this.departmentOfIntelligence.GetHeroInfiltrationProcessusState(this.SelectedSpy.GUID);
			if (heroInfiltrationProcessusState == InfiltrationProcessus.InfiltrationState.Infiltrated)
			{
				canUnassign = true;
				if (ageTooltip != null)
				{
					ageTooltip.Content = "%EspionageUnassignSpyDescription";
				}
			}
			else if (heroInfiltrationProcessusState == InfiltrationProcessus.InfiltrationState.OnGoing && ageTooltip != null)
			{
				ageTooltip.Content = "%EspionageUnassignSpyInfiltratingDescription";
			}
		}
		if (canUnassign && DepartmentOfEducation.IsLocked(this.SelectedSpy))
		{
			this.UnassignLockSymbol.AgeTransform.Visible = true;
			this.UnassignLockValue.AgeTransform.Visible = true;
			int lockedRemainingTurns = DepartmentOfEducation.LockedRemainingTurns(this.SelectedSpy);
			this.UnassignLockValue.Text = GuiFormater.FormatGui(lockedRemainingTurns);
			if (ageTooltip != null)
			{
				// For example, 3 turns uses the plural text and 1 uses the single text; values of
				// 0 or less also use the single text.
				if (lockedRemainingTurns > 1)
				{
					ageTooltip.Content = string.Format(AgeLocalizer.Instance.LocalizeString("%EspionageUnassignSpyLockedPluralDescription"), lockedRemainingTurns);
				}
				else
				{
					ageTooltip.Content = string.Format(AgeLocalizer.Instance.LocalizeString("%EspionageUnassignSpyLockedSingleDescription"), lockedRemainingTurns);
				}
			}
			canUnassign = false;
		}
		// Reached only when the spy is Infiltrated and not locked.
		if (canUnassign && !this.departmentOfIntelligence.CanUnassignSpy(this.SelectedSpy))
		{
			canUnassign = false;
			if (ageTooltip != null)
			{
				ageTooltip.Content = "%EspionageUnassignSpyWhileSiegedDescription";
			}
		}
		this.UnassignSpyButton.AgeTransform.Enable = canUnassign;
		EspionageActionPanel guiPanel = base.GuiService.GetGuiPanel<EspionageActionPanel>();
		if (this.SelectedSpy != null)
		{
			IGarrison city;
			InfiltrationProcessus.InfiltrationState infiltrationState;
			this.departmentOfIntelligence.TryGetGarrisonForSpy(this.SelectedSpy, out city, out infiltrationState);
			// The panel is bound for any state other than None, including OnGoing. city is cast to
			// City and becomes null if the garrison is not a City.
			if (infiltrationState != InfiltrationProcessus.InfiltrationState.None)
			{
				guiPanel.Bind(city as City, this.SelectedSpy, this.Empire);
				guiPanel.RefreshContent();
			}
			else
			{
				guiPanel.Unbind();
			}
		}
		else
		{
			guiPanel.Unbind();
		}
	}

	private void OnAssignSpyCB(GameObject obj)
	{
		// Passes this screen's gameObject to the hero selection modal.
		base.GuiService.Show(typeof(HeroSelectionModalPanel), new object[]
		{
			base.gameObject,
			null,
			true
		});
	}

	private void OnVisibleForeignCitiesCB(GameObject obj)
	{
		base.GuiService.Show(typeof(ForeignCitiesModalPanel), new object[0]);
	}

	private void OnCloseCB(GameObject obj)
	{
		this.HandleCancelRequest();
	}

	/// <summary>
	/// Posts an infiltration toggle order for SelectedHero toward the city, so SelectedHero must be
	/// set. The screen stays disabled until OnOrderResponse, and SelectedHero is cleared right
	/// after posting.
	/// </summary>
	private void OnForeignCitySelected(City city)
	{
		IGameService gameService = Services.GetService<IGameService>();
		IPlayerControllerRepositoryService playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
		base.AgeTransform.Enable = false;
		OrderToggleInfiltration order = new OrderToggleInfiltration(this.Empire.Index, this.SelectedHero.GUID, city.GUID, false, true);
		Ticket ticket;
		playerControllerRepositoryService.ActivePlayerController.PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(this.OnOrderResponse));
		this.SelectedHero = null;
	}

	private void OnHeroToggle(GameObject obj)
	{
		// If no card owns the clicked toggle, the selection is unchanged, but EnforceRadio still
		// resyncs every toggle.
		AgeControlToggle toggle = obj.GetComponent<AgeControlToggle>();
		for (int i = 0; i < this.ActiveSpiesTable.GetChildren().Count; i++)
		{
			SpyCard spyCard = this.ActiveSpiesTable.GetChildren()[i].GetComponent<SpyCard>();
			if (spyCard.HeroCard.HeroToggle == toggle)
			{
				this.SelectedSpy = spyCard.Spy;
			}
		}
		this.EnforceRadio();
	}

	private void OnUnassignSpyCB(GameObject obj)
	{
		// Does nothing without a selection. Otherwise the order is posted only after confirmation,
		// in OnUnassignConfirmed.
		if (this.SelectedSpy == null)
		{
			return;
		}
		MessagePanel.Instance.Show("%UnassignSpyConfirmMessage", string.Empty, MessagePanelButtons.YesNo, new MessagePanel.EventHandler(this.OnUnassignConfirmed), MessagePanelType.WARNING, new MessagePanelButton[0]);
	}

	private void OnOrderResponse(object sender, TicketRaisedEventArgs args)
	{
		// Runs for every ticket response, whatever its outcome, re-enabling the screen and
		// scheduling a refresh.
		base.AgeTransform.Enable = true;
		this.NeedRefresh = true;
	}

	private void OnUnassignConfirmed(object sender, MessagePanelResultEventArgs e)
	{
		if (e.Result == MessagePanelResult.Yes)
		{
			IGameService gameService = Services.GetService<IGameService>();
			IPlayerControllerRepositoryService playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
			base.AgeTransform.Enable = false;
			// The unassign request is expressed as reassigning the spy to GameEntityGUID.Zero.
			OrderChangeHeroAssignment order = new OrderChangeHeroAssignment(this.Empire.Index, this.SelectedSpy.GUID, GameEntityGUID.Zero);
			Ticket ticket;
			playerControllerRepositoryService.ActivePlayerController.PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(this.OnOrderResponse));
		}
	}

	private IEnumerator DeferredShowForeignCitiesPanel()
	{
		// Action-panel interaction is blocked for half a second, then restored just before the
		// foreign cities modal opens with this screen and SelectedHero.
		base.GuiService.GetGuiPanel<EspionageActionPanel>().EnableInteraction(false);
		yield return new WaitForSeconds(0.5f);
		base.GuiService.GetGuiPanel<EspionageActionPanel>().EnableInteraction(true);
		base.GuiService.Show(typeof(ForeignCitiesModalPanel), new object[]
		{
			base.gameObject,
			this.SelectedHero
		});
		yield break;
	}

	private void SpyRefresh(AgeTransform tableitem, Unit hero, int index)
	{
		// Binds each reserved card to its hero, the empire and this screen's gameObject, then
		// refreshes it.
		SpyCard component = tableitem.GetComponent<SpyCard>();
		component.Bind(hero, this.Empire, base.gameObject);
		component.RefreshContent();
	}

	private void ValidateHeroChoice(Unit hero)
	{
		// Stores the hero first, because the deferred panel and OnForeignCitySelected both read
		// SelectedHero.
		this.SelectedHero = hero;
		base.StartCoroutine(this.DeferredShowForeignCitiesPanel());
	}

	private IEndTurnService endTurnService;

	private IDownloadableContentService downloadableContentService;

	private DepartmentOfIntelligence departmentOfIntelligence;

	private DepartmentOfEducation departmentOfEducation;

	public AgeTransform ActiveSpiesGroup;

	public AgeControlScrollView ActiveSpiesScrollview;

	public AgeTransform ActiveSpiesTable;

	public Transform SpyCardPrefab;

	public AgePrimitiveLabel NoSpiesLabel;

	public AgeControlButton AssignSpyButton;

	public AgeControlButton UnassignSpyButton;

	public AgeControlButton VisibleForeignCitiesButton;

	public AgePrimitiveImage UnassignLockSymbol;

	public AgePrimitiveLabel UnassignLockValue;

	private AgeTransform.RefreshTableItem<Unit> spyRefreshDelegate;

	/// <summary>
	/// Reused across refreshes and always kept sorted by GUID.
	/// </summary>
	private List<Unit> spiesList = new List<Unit>();
}
