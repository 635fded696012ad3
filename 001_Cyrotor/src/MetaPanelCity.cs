using System;
using System.Collections;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Gui.Tooltip;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.Simulation;
using UnityEngine;

/// <summary>
/// Panel that shows one city. Bind attaches it to a City and to that city's empire departments.
/// Their event handlers only raise NeedRefresh, and the refresh loop enabled in OnLoad then calls
/// RefreshContent to update the child panels and map label layers. Infected cities use the
/// overgrown panel in place of the info, options, queue and governor panels; the garrison panel is
/// used either way.
/// </summary>
public class MetaPanelCity : MetaPanel
{
	public AgeTransform SpyingGroup;

	public AgePrimitiveLabel SpyingCityLabel;

	public Transform CityOptionsPanelPrefab;

	public Transform CityQueuePanelPrefab;

	public Transform CityGarrisonPanelPrefab;

	public Transform OvergrownCityPanelPrefab;

	public AgeTransform CityOptionsFrame;

	public AgeTransform CityQueueFrame;

	public AgeTransform CityGarrisonFrame;

	public AgeTransform OvergrownCityFrame;

	public CityInfoPanel CityInfoPanel;

	public CityWorkersPanel CityWorkersPanel;

	public CityGovernorPanel CityGovernorPanel;

	public CityEspionagePanel CityEspionagePanel;

	public KaijuInfluencePanel KaijuInfluencePanel;

	public AgeControlButton PreviousCityButton;

	public AgeControlButton NextCityButton;

	private CityOptionsPanel cityOptionsPanel;

	private CityQueuePanel cityQueuePanel;

	private CityGarrisonPanel cityGarrisonPanel;

	private OvergrownCityPanel overgrownCityPanel;

	/// <summary>
	/// Handle of the pending BindAsync coroutine. While it is non-null a bind is waiting for the
	/// game to exist, and Bind will not start a second coroutine.
	/// </summary>
	private UnityCoroutine binding;

	private City city;

	private DepartmentOfScience departmentOfScience;

	private DepartmentOfPlanificationAndDevelopment departmentOfPlanificationAndDevelopment;

	private DepartmentOfCreepingNodes departmentOfCreepingNodes;

	/// <summary>
	/// City kept for BindAsync until a game is available; cleared once it has been bound.
	/// </summary>
	private City bindingCity;

	private IPlayerControllerRepositoryService playerControllerRepository;

	/// <summary>
	/// Recomputed on each Bind from IsShared on DownloadableContent11. RefreshContent, OnShow,
	/// Unbind and RefreshVisibilityPanels read it, so they follow the last Bind.
	/// </summary>
	private bool showEspionage;

	/// <summary>
	/// Recomputed on each Bind from IsShared on DownloadableContent20; governs whether
	/// KaijuInfluencePanel is bound, refreshed, shown and unbound.
	/// </summary>
	private bool showKaijuInfluencePanel;

	/// <summary>
	/// GUID of the most recently bound city. It is written only when a non-null city is assigned,
	/// so it keeps its value after Unbind; it starts as GameEntityGUID.Zero.
	/// </summary>
	internal static GameEntityGUID LastSelection = GameEntityGUID.Zero;

	/// <summary>
	/// Setting detaches all five handlers from the previous city before swapping, then attaches
	/// them to the new one. A city is therefore never subscribed twice, and an unbound city no
	/// longer triggers refreshes.
	/// </summary>
	public City City
	{
		get
		{
			return this.city;
		}
		private set
		{
			if (this.city != null)
			{
				this.City.Refreshed -= City_Refreshed;
				this.City.DescriptorCollectionChanged -= Collection_Refreshed;
				this.City.CityDistrictCollectionChange -= Collection_Refreshed;
				this.City.CityImprovementCollectionChange -= Collection_Refreshed;
				this.City.StandardUnitCollectionChange -= Collection_Refreshed;
			}
			this.city = value;
			if (this.city != null)
			{
				this.city.Refreshed += City_Refreshed;
				this.city.DescriptorCollectionChanged += Collection_Refreshed;
				this.city.CityDistrictCollectionChange += Collection_Refreshed;
				this.city.CityImprovementCollectionChange += Collection_Refreshed;
				this.city.StandardUnitCollectionChange += Collection_Refreshed;
				LastSelection = this.city.GUID;
			}
		}
	}

	/// <summary>
	/// Same subscribe and unsubscribe pattern as City: assigning null only detaches, and a
	/// technology unlock only marks the panel for refresh.
	/// </summary>
	private DepartmentOfScience DepartmentOfScience
	{
		get
		{
			return this.departmentOfScience;
		}
		set
		{
			if (this.departmentOfScience != null)
			{
				this.departmentOfScience.TechnologyUnlocked -= DepartmentOfScience_TechnologyUnlocked;
			}
			this.departmentOfScience = value;
			if (this.departmentOfScience != null)
			{
				this.departmentOfScience.TechnologyUnlocked += DepartmentOfScience_TechnologyUnlocked;
			}
		}
	}

	private DepartmentOfPlanificationAndDevelopment DepartmentOfPlanificationAndDevelopment
	{
		get
		{
			return this.departmentOfPlanificationAndDevelopment;
		}
		set
		{
			if (this.departmentOfPlanificationAndDevelopment != null)
			{
				this.departmentOfPlanificationAndDevelopment.BoosterCollectionChange -= DepartmentOfPlanificationAndDevelopment_BoosterCollectionChange;
				this.departmentOfPlanificationAndDevelopment.BoosterActivated -= DepartmentOfPlanificationAndDevelopment_BoosterActivated;
			}
			this.departmentOfPlanificationAndDevelopment = value;
			if (this.departmentOfPlanificationAndDevelopment != null)
			{
				this.departmentOfPlanificationAndDevelopment.BoosterCollectionChange += DepartmentOfPlanificationAndDevelopment_BoosterCollectionChange;
				this.departmentOfPlanificationAndDevelopment.BoosterActivated += DepartmentOfPlanificationAndDevelopment_BoosterActivated;
			}
		}
	}

	private DepartmentOfCreepingNodes DepartmentOfCreepingNodes
	{
		get
		{
			return this.departmentOfCreepingNodes;
		}
		set
		{
			if (this.departmentOfCreepingNodes != null)
			{
				this.departmentOfCreepingNodes.CollectionChanged -= DepartmentOfCreepingNodes_CollectionChanged;
				this.departmentOfCreepingNodes.OnNodeBuyout -= DepartmentOfCreepingNodes_OnNodeBuyout;
			}
			this.departmentOfCreepingNodes = value;
			if (this.departmentOfCreepingNodes != null)
			{
				this.departmentOfCreepingNodes.CollectionChanged += DepartmentOfCreepingNodes_CollectionChanged;
				this.departmentOfCreepingNodes.OnNodeBuyout += DepartmentOfCreepingNodes_OnNodeBuyout;
			}
		}
	}

	private IDownloadableContentService DownloadableContentService { get; set; }

	/// <summary>
	/// True when the active player's empire is not the city's owner. It selects the spying view
	/// over the own-city view in Bind, OnShow and RefreshContent.
	/// </summary>
	private bool IsOtherEmpire { get; set; }

	/// <summary>
	/// Hidden state of CreepingNodeImprovementLabelLayerPanel, captured in Bind when the city's
	/// empire carries the FactionTraitMimics1 tag. OnShow forces that layer visible, and OnHide
	/// hides it again only if this is true.
	/// </summary>
	private bool WereNodePanelsHidden { get; set; }

	public override void Bind(params object[] parameters)
	{
		base.Bind(parameters);
		// A previously bound city is unbound first, so its event handlers and child bindings are
		// released before the new city takes over.
		if (this.City != null)
		{
			Unbind();
		}
		// With no arguments the panel is left unbound.
		if (parameters.Length == 0)
		{
			return;
		}
		City city = parameters[0] as City;
		if (city == null)
		{
			Diagnostics.LogWarning("City selection is null.");
			return;
		}
		// Before a game exists, binding is deferred to BindAsync. While one deferral is pending,
		// further calls in this state return without replacing bindingCity, so the first city
		// wins.
		if (base.Game == null)
		{
			if (this.binding == null)
			{
				this.bindingCity = city;
				this.binding = UnityCoroutine.StartCoroutine(this, BindAsync());
				// If the coroutine already completed inside StartCoroutine, its own reset of
				// binding ran before this assignment. The handle is therefore cleared here so a
				// later deferral can start.
				if (this.binding.IsFinished)
				{
					this.binding = null;
				}
			}
			return;
		}
		this.City = city;
		// playerControllerRepository is filled in OnLoadGame, so this path needs the game services
		// to be loaded.
		IsOtherEmpire = playerControllerRepository.ActivePlayerController.Empire != this.City.Empire;
		// Assigning through the properties moves the event subscriptions to the new owner empire's
		// departments.
		this.DepartmentOfScience = this.City.Empire.GetAgency<DepartmentOfScience>();
		this.DepartmentOfPlanificationAndDevelopment = this.City.Empire.GetAgency<DepartmentOfPlanificationAndDevelopment>();
		this.DepartmentOfCreepingNodes = this.City.Empire.GetAgency<DepartmentOfCreepingNodes>();
		base.GuiService.GetGuiPanel<RegionPanel>().Bind(this.City);
		// WereNodePanelsHidden is reset only when DownloadableContent20 is shared; otherwise it
		// keeps the value from an earlier Bind.
		if (DownloadableContentService != null && DownloadableContentService.IsShared(DownloadableContent20.ReadOnlyName))
		{
			WereNodePanelsHidden = false;
			if (this.City.Empire.SimulationObject.Tags.Contains("FactionTraitMimics1"))
			{
				WereNodePanelsHidden = base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsHidden;
			}
		}
		// Label layers get content only for the player's own city. For another empire their
		// content is cleared, so they do not keep showing an earlier city.
		if (!IsOtherEmpire)
		{
			base.GuiService.GetGuiPanel<GeoConstructibleLabelLayerPanel>().SetContent(this.City);
			base.GuiService.GetGuiPanel<DryDockLabelLayerPanel>().SetContent(this.City);
			if (playerControllerRepository.ActivePlayerController.Empire.SimulationObject.Tags.Contains("FactionTraitMimics1"))
			{
				base.GuiService.GetGuiPanel<CreepingNodeLabelLayerPanel>().SetContent(this.City);
			}
		}
		else
		{
			base.GuiService.GetGuiPanel<GeoConstructibleLabelLayerPanel>().SetContent(null);
			base.GuiService.GetGuiPanel<DryDockLabelLayerPanel>().SetContent(null);
			if (playerControllerRepository.ActivePlayerController.Empire.SimulationObject.Tags.Contains("FactionTraitMimics1"))
			{
				base.GuiService.GetGuiPanel<CreepingNodeLabelLayerPanel>().SetContent(null);
			}
		}
		// For example, an infected city binds only the overgrown and garrison panels, plus the
		// Kaiju panel when enabled. The info, options, queue, governor and espionage panels are
		// left unbound.
		if (!this.City.IsInfected)
		{
			this.CityInfoPanel.Bind(this.City);
			cityOptionsPanel.Bind(this.City);
			cityQueuePanel.Bind(this.City);
			this.CityGovernorPanel.Bind(this.City);
		}
		else
		{
			OvergrownCityFrame.enabled = true;
			OvergrownCityFrame.Visible = true;
			overgrownCityPanel.Bind(this.City);
		}
		cityGarrisonPanel.Bind(this.City);
		showEspionage = false;
		IDownloadableContentService downloadableContentService = Services.GetService<IDownloadableContentService>();
		if (downloadableContentService != null && downloadableContentService.IsShared(DownloadableContent11.ReadOnlyName))
		{
			showEspionage = true;
		}
		// Espionage is bound only for non-infected cities, matching the infected check around its
		// refresh.
		if (showEspionage && !this.City.IsInfected)
		{
			this.CityEspionagePanel.Bind(this.City);
		}
		showKaijuInfluencePanel = false;
		if (downloadableContentService != null && downloadableContentService.IsShared(DownloadableContent20.ReadOnlyName))
		{
			showKaijuInfluencePanel = true;
		}
		if (showKaijuInfluencePanel)
		{
			this.KaijuInfluencePanel.Bind(this.City);
		}
	}

	public override AgeTransform GetTooltipAnchor()
	{
		// Tooltips of this panel attach to the options child panel's transform, at its middle
		// left.
		return ((Component)cityOptionsPanel).GetComponent<AgeTransform>();
	}

	public override AgeTooltipAnchorMode GetTooltipAnchorMode()
	{
		return AgeTooltipAnchorMode.MiddleLeft;
	}

	public override bool HandleCancelRequest()
	{
		// The closing sound plays whatever the info panel returns, and its result is passed
		// through unchanged.
		bool result = this.CityInfoPanel.HandleCancelRequest();
		AudioManager.PostOnBus("Game", "ClosingPanel", null);
		return result;
	}

	public void OnUnitRetrofited()
	{
		// Only marks the panel; the refresh loop performs the update.
		NeedRefresh = true;
	}

	public override void RefreshContent()
	{
		// Nothing is refreshed while no city is bound, for example during a deferred bind.
		if (this.City != null)
		{
			base.RefreshContent();
			base.GuiService.GetGuiPanel<RegionPanel>().RefreshContent();
			// Same own-city rule as Bind: label layers of another empire's city are not refreshed.
			if (!IsOtherEmpire)
			{
				base.GuiService.GetGuiPanel<GeoConstructibleLabelLayerPanel>().RefreshContent();
				base.GuiService.GetGuiPanel<DryDockLabelLayerPanel>().RefreshContent();
				base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().RefreshContent();
				base.GuiService.GetGuiPanel<CreepingNodeLabelLayerPanel>().RefreshContent();
			}
			if (showKaijuInfluencePanel)
			{
				this.KaijuInfluencePanel.RefreshContent();
			}
			if (!this.City.IsInfected)
			{
				this.CityInfoPanel.RefreshContent();
				cityOptionsPanel.RefreshContent();
				cityQueuePanel.RefreshContent();
				// Any queue drag in progress is cancelled on every refresh of a non-infected city.
				base.GuiService.GetGuiPanel<QueueDragPanel>().CancelDrag();
				this.CityGovernorPanel.RefreshContent();
				if (showEspionage)
				{
					this.CityEspionagePanel.RefreshContent();
				}
			}
			else
			{
				overgrownCityPanel.RefreshContent();
			}
			// Viewing another empire's city shows the spying header with the colorized city name
			// and hides previous and next city navigation.
			SpyingGroup.Visible = IsOtherEmpire;
			((AgeControl)PreviousCityButton).AgeTransform.Visible = !IsOtherEmpire;
			((AgeControl)NextCityButton).AgeTransform.Visible = !IsOtherEmpire;
			if (IsOtherEmpire)
			{
				SpyingCityLabel.Text = string.Format(AgeLocalizer.Instance.LocalizeString("%EspionageInspectCityFormat"), this.City.Empire.Colorize(this.City.LocalizedName));
			}
			cityGarrisonPanel.RefreshContent();
			// Runs last, so a city whose infected state changed since Bind gets its panel set
			// swapped.
			RefreshVisibilityPanels();
		}
	}

	/// <summary>
	/// Tears down in roughly the reverse order of Bind.
	/// </summary>
	public override void Unbind()
	{
		// Child panels are unbound only when a city is bound, using the current infected state and
		// flags. The department and city properties below are always reset.
		if (this.City != null)
		{
			if (showEspionage)
			{
				this.CityEspionagePanel.Unbind();
			}
			if (showKaijuInfluencePanel)
			{
				this.KaijuInfluencePanel.Unbind();
			}
			cityGarrisonPanel.Unbind();
			if (!this.City.IsInfected)
			{
				this.CityGovernorPanel.Unbind();
				cityQueuePanel.Unbind();
				cityOptionsPanel.Unbind();
				this.CityInfoPanel.Unbind();
			}
			else
			{
				OvergrownCityFrame.enabled = false;
				OvergrownCityFrame.Visible = false;
				overgrownCityPanel.Unbind();
			}
			base.GuiService.GetGuiPanel<GeoConstructibleLabelLayerPanel>().SetContent(null);
			base.GuiService.GetGuiPanel<DryDockLabelLayerPanel>().SetContent(null);
			base.GuiService.GetGuiPanel<RegionPanel>().Unbind();
			base.GuiService.GetGuiPanel<CreepingNodeLabelLayerPanel>().SetContent(null);
		}
		// Setting these to null runs the property setters, which unsubscribe every handler
		// attached in Bind.
		this.DepartmentOfScience = null;
		this.DepartmentOfPlanificationAndDevelopment = null;
		this.DepartmentOfCreepingNodes = null;
		this.City = null;
		base.Unbind();
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		// Base show completes before map label layers are hidden and child panels shown.
		yield return base.OnShow(parameters);
		base.GuiService.Hide(typeof(CurrentQuestPanel));
		base.GuiService.Hide(typeof(CityLabelLayerPanel));
		// For the player's own city, village, fortress, camp and Kaiju garrison labels are hidden
		// as well; for another empire's city they stay.
		if (!IsOtherEmpire)
		{
			base.GuiService.Hide(typeof(VillageLabelLayerPanel));
			base.GuiService.Hide(typeof(FortressLabelLayerPanel));
			base.GuiService.Hide(typeof(CampLabelLayerPanel));
			base.GuiService.Hide(typeof(KaijuGarrisonLabelLayerPanel));
		}
		base.GuiService.Hide(typeof(ArmyLabelLayerPanel));
		base.GuiService.Hide(typeof(PointOfInterestLayerPanel));
		base.GuiService.Hide(typeof(DeviceLayerPanel));
		base.GuiService.GetGuiPanel<RegionPanel>().Show(parameters);
		base.GuiService.GetGuiPanel<GeoConstructibleLabelLayerPanel>().Show(parameters);
		if (DownloadableContentService != null)
		{
			if (DownloadableContentService.IsShared(DownloadableContent16.ReadOnlyName))
			{
				base.GuiService.GetGuiPanel<DryDockLabelLayerPanel>().Show(parameters);
			}
			// This reads City.Empire, so OnShow expects a bound city. IsHidden is cleared before
			// Show, and WereNodePanelsHidden lets OnHide restore it.
			if (DownloadableContentService.IsShared(DownloadableContent20.ReadOnlyName) && City.Empire.SimulationObject.Tags.Contains("FactionTraitMimics1"))
			{
				base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsHidden = false;
				base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().Show(parameters);
				base.GuiService.GetGuiPanel<CreepingNodeLabelLayerPanel>().Show(parameters);
			}
		}
		if (!City.IsInfected)
		{
			CityInfoPanel.Show(parameters);
			cityOptionsPanel.Show(parameters);
			cityQueuePanel.Show(parameters);
			CityGovernorPanel.Show(parameters);
		}
		else
		{
			overgrownCityPanel.Show(parameters);
		}
		cityGarrisonPanel.Show(parameters);
		if (showEspionage)
		{
			CityEspionagePanel.Show(parameters);
		}
		if (showKaijuInfluencePanel)
		{
			KaijuInfluencePanel.Show(parameters);
		}
		// Requests the first RefreshContent through the refresh loop once everything is shown.
		NeedRefresh = true;
	}

	protected override IEnumerator OnHide(bool instant)
	{
		// Cleared first so the refresh loop does not refresh children while they are being hidden
		// and unbound.
		NeedRefresh = false;
		// Every child is hidden regardless of which ones were shown for this city.
		overgrownCityPanel.Hide(instant);
		KaijuInfluencePanel.Hide(instant);
		CityEspionagePanel.Hide(instant);
		cityGarrisonPanel.Hide(instant);
		CityGovernorPanel.Hide(instant);
		cityOptionsPanel.Hide(instant);
		cityQueuePanel.Hide(instant);
		CityInfoPanel.Hide(instant);
		CityWorkersPanel.Hide(instant);
		base.GuiService.GetGuiPanel<GeoConstructibleLabelLayerPanel>().Hide(instant);
		base.GuiService.GetGuiPanel<DryDockLabelLayerPanel>().Hide(instant);
		base.GuiService.GetGuiPanel<RegionPanel>().Hide(instant);
		base.GuiService.GetGuiPanel<CreepingNodeLabelLayerPanel>().Hide(instant);
		if (WereNodePanelsHidden)
		{
			base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsHidden = true;
			base.GuiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().Hide(instant);
		}
		// Hiding always unbinds, so showing again needs a new Bind.
		Unbind();
		yield return base.OnHide(instant);
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		// Turns on the loop that reacts to NeedRefresh.
		base.UseRefreshLoop = true;
		CityInfoPanel.Load();
		CityGovernorPanel.Load();
		CityEspionagePanel.Load();
		KaijuInfluencePanel.Load();
		// Four panels are created from prefabs inside their frames and take the frame's
		// AgeModifierPosition. The others are scene references that only need Load.
		cityOptionsPanel = GuiPanel.Instanciate<CityOptionsPanel>(CityOptionsFrame, CityOptionsPanelPrefab);
		cityOptionsPanel.PositionModifier = ((Component)CityOptionsFrame).GetComponent<AgeModifierPosition>();
		cityOptionsPanel.Load();
		cityOptionsPanel.AuthorizeExpand = true;
		cityQueuePanel = GuiPanel.Instanciate<CityQueuePanel>(CityQueueFrame, CityQueuePanelPrefab);
		cityQueuePanel.PositionModifier = ((Component)CityQueueFrame).GetComponent<AgeModifierPosition>();
		cityQueuePanel.Load();
		cityGarrisonPanel = GuiPanel.Instanciate<CityGarrisonPanel>(CityGarrisonFrame, CityGarrisonPanelPrefab);
		cityGarrisonPanel.PositionModifier = ((Component)CityGarrisonFrame).GetComponent<AgeModifierPosition>();
		cityGarrisonPanel.Load();
		overgrownCityPanel = GuiPanel.Instanciate<OvergrownCityPanel>(OvergrownCityFrame, OvergrownCityPanelPrefab);
		overgrownCityPanel.PositionModifier = ((Component)OvergrownCityFrame).GetComponent<AgeModifierPosition>();
		overgrownCityPanel.Load();
		// Cached for Bind and OnShow. Both check it for null, so a missing service just skips the
		// content-dependent steps there.
		DownloadableContentService = Services.GetService<IDownloadableContentService>();
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
	}

	protected override void OnUnload()
	{
		// Unbinds before unloading children. Only the four prefab instances made in OnLoad are
		// destroyed here.
		Unbind();
		cityOptionsPanel.Unload();
		cityQueuePanel.Unload();
		cityGarrisonPanel.Unload();
		CityInfoPanel.Unload();
		CityGovernorPanel.Unload();
		CityEspionagePanel.Unload();
		KaijuInfluencePanel.Unload();
		overgrownCityPanel.Unload();
		UnityEngine.Object.Destroy(cityOptionsPanel);
		UnityEngine.Object.Destroy(cityQueuePanel);
		UnityEngine.Object.Destroy(cityGarrisonPanel);
		UnityEngine.Object.Destroy(overgrownCityPanel);
		base.OnUnload();
	}

	protected override void OnUnloadGame(IGame game)
	{
		playerControllerRepository = null;
		// An instant hide runs OnHide, which also unbinds the city before the game goes away.
		if (base.IsVisible)
		{
			Hide(true);
		}
		base.OnUnloadGame(game);
	}

	private IEnumerator BindAsync()
	{
		// Polls once per frame until a game exists.
		while (base.Game == null)
		{
			yield return null;
		}
		// The handle is cleared before Bind, so a later deferral can start a new coroutine.
		this.binding = null;
		if (this.bindingCity != null)
		{
			Bind(this.bindingCity);
			this.bindingCity = null;
		}
	}

	private void City_Refreshed(object sender)
	{
		NeedRefresh = true;
		// The empire banner is refreshed only for the bound city and only while it is visible. The
		// empire is refreshed first so the banner reads current values.
		if (this.City == sender)
		{
			EmpireBannerPanel empireBannerPanel = base.GuiService.GetGuiPanel<EmpireBannerPanel>();
			if (empireBannerPanel != null && empireBannerPanel.IsVisible)
			{
				this.City.Empire.Refresh(true);
				empireBannerPanel.RefreshContent();
			}
		}
	}

	/// <summary>
	/// This and the handlers below only set NeedRefresh, so bursts of department or collection
	/// events are folded into the next refresh by the loop.
	/// </summary>
	private void DepartmentOfPlanificationAndDevelopment_BoosterActivated(object sender, EventArgs e)
	{
		NeedRefresh = true;
	}

	private void DepartmentOfPlanificationAndDevelopment_BoosterCollectionChange(object sender, BoosterCollectionChangeEventArgs e)
	{
		NeedRefresh = true;
	}

	private void DepartmentOfScience_TechnologyUnlocked(object sender, ConstructibleElementEventArgs e)
	{
		NeedRefresh = true;
	}

	private void Collection_Refreshed(object sender, System.ComponentModel.CollectionChangeEventArgs args)
	{
		NeedRefresh = true;
	}

	private void DepartmentOfCreepingNodes_CollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
	{
		NeedRefresh = true;
	}

	private void DepartmentOfCreepingNodes_OnNodeBuyout(object sender, EventArgs e)
	{
		NeedRefresh = true;
	}

	private void RefreshVisibilityPanels()
	{
		// Show and Hide are called only when current visibility differs, so repeated refreshes do
		// not re-show panels.
		if (City != null)
		{
			if (City.IsInfected)
			{
				if (CityInfoPanel.IsVisible)
				{
					CityInfoPanel.Hide(true);
				}
				if (cityOptionsPanel.IsVisible)
				{
					cityOptionsPanel.Hide(true);
				}
				if (cityQueuePanel.IsVisible)
				{
					cityQueuePanel.Hide(true);
				}
				if (CityGovernorPanel.IsVisible)
				{
					CityGovernorPanel.Hide(true);
				}
				if (CityEspionagePanel.IsVisible)
				{
					CityEspionagePanel.Hide(true);
				}
				// The frame is made visible before the overgrown panel is shown; the other branch
				// hides the frame before hiding the panel.
				if (!overgrownCityPanel.IsVisible)
				{
					OvergrownCityFrame.Visible = true;
					overgrownCityPanel.Show();
				}
			}
			else
			{
				if (!CityInfoPanel.IsVisible)
				{
					CityInfoPanel.Show();
				}
				if (!cityOptionsPanel.IsVisible)
				{
					cityOptionsPanel.Show();
				}
				if (!cityQueuePanel.IsVisible)
				{
					cityQueuePanel.Show();
				}
				if (!CityGovernorPanel.IsVisible)
				{
					CityGovernorPanel.Show();
				}
				// Espionage is shown only when enabled by the last Bind.
				if (!CityEspionagePanel.IsVisible && showEspionage)
				{
					CityEspionagePanel.Show();
				}
				if (overgrownCityPanel.IsVisible)
				{
					OvergrownCityFrame.Visible = false;
					overgrownCityPanel.Hide(true);
				}
			}
			// Unlike the others, the Kaiju influence panel is shown on every call without checking
			// IsVisible.
			if (showKaijuInfluencePanel)
			{
				KaijuInfluencePanel.Show();
			}
		}
	}
}
