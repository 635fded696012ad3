/*
 * Shows one city's region in a panel: its name, who controls it, the minor faction and its
 * villages, the visible resources and the city's trade routes. Bind(City) wires the panel to a
 * city and, through it, to its region, empire, science and creeping-node agencies. The property
 * setters for these move event handlers from the old object to the new one, and Unbind clears them
 * in order. Most events only set NeedRefresh. RefreshContent then rebuilds the sections, filling
 * the village and resource tables through delegates that OnLoadGame creates. OnLoad installs the
 * comparer that sorts the resource rows.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using UnityEngine;

public class RegionPanel : GuiPanel
{
	/// <summary>
	/// Orders resource rows by their ResourceOccurence components. Every row passed in needs that
	/// component, because the result of GetComponent is used without a null check.
	/// </summary>
	private class ResourceOccurenceComparer : IComparer<AgeTransform>
	{
		public ResourceOccurenceComparer()
		{
		}

		public int Compare(AgeTransform left, AgeTransform right)
		{
			ResourceOccurence leftOccurence = left.GetComponent<ResourceOccurence>();
			ResourceOccurence rightOccurence = right.GetComponent<ResourceOccurence>();
			return leftOccurence.CompareTo(rightOccurence);
		}
	}

	public RegionPanel()
	{
	}

	public Region Region
	{
		get
		{
			return this.region;
		}
		private set
		{
			// Detaching from the old region before storing the new one keeps the panel to one
			// rename subscription. Assigning the same region again detaches and re-attaches its
			// handler rather than stacking a second one.
			if (this.region != null)
			{
				this.region.UserDefinedNameChange -= new EventHandler(this.Region_UserDefinedNameChange);
			}
			this.region = value;
			if (this.region != null)
			{
				this.region.UserDefinedNameChange += new EventHandler(this.Region_UserDefinedNameChange);
			}
		}
	}

	public City City
	{
		get
		{
			return this.city;
		}
		private set
		{
			// Both city events are moved together, so a rebound panel stops reacting to its
			// previous city's refreshes and descriptor changes.
			if (this.city != null)
			{
				this.city.Refreshed -= this.City_Refreshed;
				this.city.DescriptorCollectionChanged -= new CollectionChangeEventHandler(this.Collection_Refreshed);
			}
			this.city = value;
			if (this.city != null)
			{
				this.city.Refreshed += this.City_Refreshed;
				this.city.DescriptorCollectionChanged += new CollectionChangeEventHandler(this.Collection_Refreshed);
			}
		}
	}

	/// <summary>
	/// GuiEmpire is rebuilt with every empire change and cleared when the empire is cleared.
	/// </summary>
	public Empire Empire
	{
		get
		{
			return this.empire;
		}
		private set
		{
			if (this.empire != null)
			{
				this.empire.Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Empire_Refreshed);
				this.GuiEmpire = null;
			}
			this.empire = value;
			if (this.empire != null)
			{
				this.empire.Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Empire_Refreshed);
				this.GuiEmpire = new GuiEmpire(this.empire);
			}
		}
	}

	public GuiEmpire GuiEmpire { get; private set; }

	private DepartmentOfScience DepartmentOfScience
	{
		get
		{
			return this.departmentOfScience;
		}
		// Same detach-then-attach pattern as the other setters, so TechnologyUnlocked reaches this
		// panel only from the currently bound empire.
		set
		{
			if (this.departmentOfScience != null)
			{
				this.departmentOfScience.TechnologyUnlocked -= this.DepartmentOfScience_TechnologyUnlocked;
			}
			this.departmentOfScience = value;
			if (this.departmentOfScience != null)
			{
				this.departmentOfScience.TechnologyUnlocked += this.DepartmentOfScience_TechnologyUnlocked;
			}
		}
	}

	private IEndTurnService EndTurnService
	{
		get
		{
			return this.endTurnService;
		}
		// Set to the service in OnLoadGame and to null in OnUnloadGame, so client-state changes
		// are only handled while a game is loaded.
		set
		{
			if (this.endTurnService != null)
			{
				this.endTurnService.GameClientStateChange -= new EventHandler<GameClientStateChangeEventArgs>(this.EndTurnService_GameClientStateChange);
			}
			this.endTurnService = value;
			if (this.endTurnService != null)
			{
				this.endTurnService.GameClientStateChange += new EventHandler<GameClientStateChangeEventArgs>(this.EndTurnService_GameClientStateChange);
			}
		}
	}

	private IWorldPositionningService WorldPositionningService { get; set; }

	/// <summary>
	/// Any earlier binding is fully released first, including the trade-route enumerator. Binding
	/// null therefore leaves the panel unbound. A city without an empire gets its city and region
	/// set, but no empire or agencies.
	/// </summary>
	public void Bind(City city)
	{
		if (this.City != null)
		{
			this.Unbind();
		}
		if (city != null)
		{
			this.City = city;
			this.Region = this.City.Region;
			if (this.City.Empire != null)
			{
				this.Empire = this.City.Empire;
				this.DepartmentOfScience = this.Empire.GetAgency<DepartmentOfScience>();
				this.departmentOfCreepingNode = this.Empire.GetAgency<DepartmentOfCreepingNodes>();
				this.TradeRoutesIncomeEnumerator.Bind(this.Empire);
			}
		}
	}

	/// <summary>
	/// The enumerator is released first, then the agencies, the empire, the region and the city.
	/// Each setter detaches its event handlers on the way.
	/// </summary>
	public void Unbind()
	{
		this.TradeRoutesIncomeEnumerator.Unbind();
		this.DepartmentOfScience = null;
		this.departmentOfCreepingNode = null;
		this.Empire = null;
		this.Region = null;
		this.City = null;
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		// With no bound city or region there is nothing to show, so the widgets keep whatever they
		// last displayed.
		if (this.City == null || this.Region == null)
		{
			return;
		}
		this.RefreshRegionName();
		ReadOnlyCollection<City> cities = this.Empire.GetAgency<DepartmentOfTheInterior>().Cities;
		bool showNavigation = false;
		if (cities != null)
		{
			// Previous and next arrows appear only when the empire has at least two cities and
			// this city is one of them. Otherwise the region name takes the hover tint, as if it
			// were highlighted.
			if (cities.Count > 1 && cities.Contains(this.City))
			{
				showNavigation = true;
			}
		}
		if (showNavigation)
		{
			this.NavigatePrevious.AgeTransform.Visible = true;
			this.NavigateNext.AgeTransform.Visible = true;
		}
		else
		{
			this.NavigatePrevious.AgeTransform.Visible = false;
			this.NavigateNext.AgeTransform.Visible = false;
			this.RegionName.TintColor = this.RegionName.GetComponent<AgeModifierColorSwitch>().HoverColor;
		}
		// The two control images swap visibility through Alpha. NoOverroll is set on the hidden
		// one, presumably so it does not react to hover.
		if (!this.Region.IsRegionColonized())
		{
			this.NoControlledEmpireImage.AgeTransform.Alpha = 1f;
			this.ControllingEmpireImage.AgeTransform.Alpha = 0f;
			this.NoControlledEmpireImage.AgeTransform.NoOverroll = false;
			this.ControllingEmpireImage.AgeTransform.NoOverroll = true;
		}
		else
		{
			this.NoControlledEmpireImage.AgeTransform.Alpha = 0f;
			this.ControllingEmpireImage.AgeTransform.Alpha = 1f;
			this.NoControlledEmpireImage.AgeTransform.NoOverroll = true;
			this.ControllingEmpireImage.AgeTransform.NoOverroll = false;
			this.ControllingEmpireImage.TintColor = this.Region.Owner.Color;
			float propertyValue = this.City.GetPropertyValue(SimulationProperties.Ownership);
			// The ownership label shows only for partial, uninfected ownership. For example, a
			// value of 0.75 is shown through GuiFormater, while 1.0 or an infected city hides the
			// label.
			if (propertyValue < 1f && !this.City.IsInfected)
			{
				this.OwnershipPercentage.AgeTransform.Visible = true;
				this.OwnershipPercentage.Text = GuiFormater.FormatGui(propertyValue, true, false, false, 1);
			}
			else
			{
				this.OwnershipPercentage.AgeTransform.Visible = false;
			}
			this.ControllingEmpireImage.Image = new GuiEmpire(this.Region.Owner).GetImageTexture(GuiPanel.IconSize.LogoSmall, this.Empire);
			IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
			Diagnostics.Assert(playerControllerRepository != null);
			// For the active player's own region the tooltip holds the localization key. For
			// another owner, the localized text has "$Empire" replaced with "FactionName /
			// EmpireName".
			if (this.Region.BelongToEmpire(playerControllerRepository.ActivePlayerController.Empire as Empire))
			{
				this.ControllingEmpireImage.AgeTransform.AgeTooltip.Content = "%RegionControlYouDescription";
			}
			else
			{
				this.localizedControlDescription = AgeLocalizer.Instance.LocalizeString("%RegionControlOtherDescription");
				this.ControllingEmpireImage.AgeTransform.AgeTooltip.Content = this.localizedControlDescription.Replace("$Empire", this.Region.Owner.Faction.LocalizedName + " / " + this.Region.Owner.LocalizedName);
			}
		}
		if (this.Region.MinorEmpire != null)
		{
			this.NoMinorFactionTitle.Alpha = 0f;
			this.MinorFactionImage.AgeTransform.Alpha = 1f;
			BarbarianCouncil agency = this.Region.MinorEmpire.GetAgency<BarbarianCouncil>();
			bool villageExplored = false;
			// A village counts as explored when its exploration bits share at least one bit with
			// the empire's bits. For example, 0b0101 & 0b0100 = 4 > 0 counts as explored, while
			// 0b0011 & 0b0100 = 0 does not.
			for (int i = 0; i < agency.Villages.Count; i++)
			{
				if ((this.WorldPositionningService.GetExplorationBits(agency.Villages[i].WorldPosition) & this.Empire.Bits) > 0)
				{
					villageExplored = true;
					break;
				}
			}
			if (villageExplored)
			{
				GuiElement guiElement;
				// The faction's own title, description and icon are shown only after one of its
				// villages is explored. The tooltip class is cleared here, whereas the
				// unknown-faction branch uses "Simple".
				if (base.GuiService.GuiPanelHelper.TryGetGuiElement(this.Region.MinorEmpire.Faction.Name, out guiElement))
				{
					this.MinorFactionTitle.Text = guiElement.Title;
					this.MinorFactionTitle.AgeTransform.AgeTooltip.Class = string.Empty;
					this.MinorFactionTitle.AgeTransform.AgeTooltip.Content = guiElement.Description;
					Texture2D image;
					if (base.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out image))
					{
						this.MinorFactionImage.Image = image;
						this.MinorFactionImage.AgeTransform.AgeTooltip.Copy(this.MinorFactionTitle.AgeTransform.AgeTooltip);
					}
				}
			}
			else
			{
				GuiElement guiElement;
				if (base.GuiService.GuiPanelHelper.TryGetGuiElement("MinorFactionUnknown", out guiElement))
				{
					this.MinorFactionTitle.Text = guiElement.Title;
					this.MinorFactionTitle.AgeTransform.AgeTooltip.Class = "Simple";
					this.MinorFactionTitle.AgeTransform.AgeTooltip.Content = guiElement.Description;
					Texture2D image;
					if (base.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out image))
					{
						this.MinorFactionImage.Image = image;
						this.MinorFactionImage.AgeTransform.AgeTooltip.Copy(this.MinorFactionTitle.AgeTransform.AgeTooltip);
					}
				}
			}
			// Enough rows are reserved for every village, and UpdateVillage then fills each row
			// with that village's status.
			this.MinorVillagesTable.ReserveChildren(agency.Villages.Count, this.MinorVillageOccurencePrefab, "MinorVillage");
			this.MinorVillagesTable.RefreshChildrenIList<Village>(agency.Villages, this.updateVillageDelegate, false, false);
		}
		else
		{
			this.MinorFactionTitle.Text = string.Empty;
			this.MinorFactionImage.AgeTransform.Alpha = 0f;
			this.NoMinorFactionTitle.Alpha = 1f;
		}
		this.RefreshResources();
		bool showTradeRoutes = true;
		IDownloadableContentService downloadableContentService = Services.GetService<IDownloadableContentService>();
		// Trade routes are hidden for infected cities only when the shared content is active;
		// otherwise the section is made visible again.
		if (downloadableContentService != null && downloadableContentService.IsShared(DownloadableContent20.ReadOnlyName) && this.City.IsInfected)
		{
			showTradeRoutes = false;
		}
		if (showTradeRoutes)
		{
			this.TradeRoutes.Visible = true;
			this.TradeRoutesTitleLabel.Text = AgeLocalizer.Instance.LocalizeString("%CityTradeRoutesTitle");
			// The localized title is used as a format string: {0} receives the current route count
			// and {1} the city's maximum, for example "2 / 3".
			this.TradeRoutesTitleLabel.Text = string.Format(this.TradeRoutesTitleLabel.Text, this.City.TradeRoutes.Count, this.City.GetPropertyValue(SimulationProperties.MaximumNumberOfTradeRoutes));
			// With zero routes, the income enumerator is hidden and a placeholder label is shown
			// in its place.
			if (this.City.TradeRoutes.Count == 0)
			{
				this.TradeRoutesIncomeEnumerator.AgeTransform.Visible = false;
				this.NoTradeRoutesLabel.AgeTransform.Visible = true;
			}
			else
			{
				this.TradeRoutesIncomeEnumerator.AgeTransform.Visible = true;
				this.NoTradeRoutesLabel.AgeTransform.Visible = false;
				this.TradeRoutesIncomeEnumerator.ShowCityTradeRoutesIncome(this.City);
			}
		}
		else
		{
			this.TradeRoutes.Visible = false;
		}
		this.RefreshButtons();
		// Runs after all sections so that the visibility and size changes made above take effect
		// in one layout pass.
		base.AgeTransform.ApplyDirtyStructure();
	}

	/// <summary>
	/// A resource is listed only when its definition has a "VisibilityTechnology" entry and the
	/// bound empire has researched that technology. Resources without the entry are never listed.
	/// </summary>
	private List<PointOfInterest> GetVisibleResources()
	{
		List<PointOfInterest> visibleResources = new List<PointOfInterest>();
		ReadOnlyCollection<PointOfInterest> regionResources = GuiSimulation.Instance.FilterRegionResources(this.Region);
		for (int i = 0; i < regionResources.Count; i++)
		{
			string visibilityTechnology = string.Empty;
			if (regionResources[i].PointOfInterestDefinition.TryGetValue("VisibilityTechnology", out visibilityTechnology))
			{
				if (this.DepartmentOfScience.GetTechnologyState(visibilityTechnology) == DepartmentOfScience.ConstructibleElement.State.Researched)
				{
					visibleResources.Add(regionResources[i]);
				}
			}
		}
		return visibleResources;
	}

	private void RefreshResources()
	{
		List<PointOfInterest> visibleResources = this.GetVisibleResources();
		// Rows are reserved and filled, then sorted with the comparer installed in OnLoad, and
		// only then arranged. Arranging before Sort would lay the rows out in reserve order.
		if (visibleResources.Count > 0)
		{
			this.ResourcesTable.ReserveChildren(visibleResources.Count, this.ResourceOccurencePrefab, "Resource");
			this.ResourcesTable.RefreshChildrenIList<PointOfInterest>(visibleResources, this.updateResourceDelegate, false, false);
			this.NoResourcesTitle.Alpha = 0f;
			this.ResourcesTable.Sort();
			this.ResourcesTable.ArrangeChildren();
			this.ResourcesTable.ApplyDirtyStructure();
		}
		else
		{
			// With nothing visible, the leftover rows are faded out rather than destroyed, so a
			// later refresh can reuse them.
			for (int i = 0; i < this.ResourcesTable.GetChildren().Count; i++)
			{
				this.ResourcesTable.GetChildren()[i].Alpha = 0f;
			}
			this.NoResourcesTitle.Alpha = 1f;
		}
	}

	private void RefreshRegionName()
	{
		this.RegionName.Text = this.Region.LocalizedName;
		// The main-city symbol is prefixed only when this city's GUID matches the empire's main
		// city.
		DepartmentOfTheInterior agency = this.City.Empire.GetAgency<DepartmentOfTheInterior>();
		if (agency != null && agency.MainCityGUID == this.City.GUID)
		{
			this.RegionName.Text = AgeLocalizer.Instance.LocalizeString("%MainCitySymbol") + this.RegionName.Text;
		}
	}

	private void DepartmentOfScience_TechnologyUnlocked(object sender, ConstructibleElementEventArgs e)
	{
		// Only the resource section depends on research, so only that section is rebuilt, and only
		// while the panel is shown.
		if (!base.IsVisible)
		{
			return;
		}
		this.RefreshResources();
	}

	private void Region_UserDefinedNameChange(object sender, EventArgs e)
	{
		this.RefreshRegionName();
	}

	private void UpdateResource(AgeTransform tableitem, PointOfInterest resourcePoint, int index)
	{
		ResourceOccurence resourceOccurence = tableitem.GetComponent<ResourceOccurence>();
		if (resourceOccurence != null)
		{
			// By default a resource counts as exploited when it has an improvement. When a
			// creeping node is linked and found, the node decides instead: it counts as exploited
			// once the node is no longer under construction.
			bool exploited = resourcePoint.PointOfInterestImprovement != null;
			if (resourcePoint.CreepingNodeGUID != GameEntityGUID.Zero && this.departmentOfCreepingNode != null)
			{
				CreepingNode nodeByGUID = this.departmentOfCreepingNode.GetNodeByGUID(resourcePoint.CreepingNodeGUID);
				if (nodeByGUID != null)
				{
					exploited = !nodeByGUID.IsUnderConstruction;
				}
			}
			resourceOccurence.RefreshContent(resourcePoint, exploited, this.Empire, this.city);
			// The tooltip is anchored to the table rather than to the row.
			resourceOccurence.AgeTransform.AgeTooltip.Anchor = this.ResourcesTable;
		}
	}

	private void UpdateVillage(AgeTransform tableitem, Village village, int index)
	{
		// Row state depends on the empire's exploration bits, so rows are left untouched while no
		// empire is bound.
		if (this.Empire == null)
		{
			return;
		}
		// The shared field is reset for every row. An unexplored village stays "Unknown". Explored
		// villages are checked in order: no improvement means destroyed, then converted, then not
		// pacified means hostile, otherwise pacified.
		this.villageStatusName = "VillageStatusUnknown";
		if ((this.WorldPositionningService.GetExplorationBits(village.WorldPosition) & this.Empire.Bits) > 0)
		{
			if (village.PointOfInterest.PointOfInterestImprovement == null)
			{
				this.villageStatusName = "VillageStatusDestroyed";
			}
			else if (village.HasBeenConverted)
			{
				this.villageStatusName = "VillageStatusConverted";
			}
			else if (!village.HasBeenPacified)
			{
				this.villageStatusName = "VillageStatusHostile";
			}
			else
			{
				this.villageStatusName = "VillageStatusPacified";
			}
		}
		GuiElement guiElement;
		if (base.GuiService.GuiPanelHelper.TryGetGuiElement(this.villageStatusName, out guiElement))
		{
			tableitem.AgeTooltip.Content = guiElement.Description;
			tableitem.AgeTooltip.Anchor = this.ResourcesTable;
			AgePrimitiveImage statusImage = tableitem.GetComponent<AgePrimitiveImage>();
			Texture2D image;
			if (base.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out image))
			{
				statusImage.Image = image;
			}
			// The status element is expected to be an ExtendedGuiElement, because its Color tints
			// the status icon.
			ExtendedGuiElement extendedGuiElement = guiElement as ExtendedGuiElement;
			statusImage.TintColor = extendedGuiElement.Color;
		}
	}

	private void City_Refreshed(object sender)
	{
		// These three handlers only mark the panel as needing a refresh instead of rebuilding it
		// inline.
		this.NeedRefresh = true;
	}

	private void Collection_Refreshed(object sender, CollectionChangeEventArgs args)
	{
		this.NeedRefresh = true;
	}

	private void Empire_Refreshed(object sender)
	{
		this.NeedRefresh = true;
	}

	private void EndTurnService_GameClientStateChange(object sender, GameClientStateChangeEventArgs e)
	{
		// Ignored while hidden or unbound. OnShow reads the current order state again when the
		// panel reopens.
		if (!base.IsVisible)
		{
			return;
		}
		if (this.City == null)
		{
			return;
		}
		IPlayerControllerRepositoryService playerControllerRepository = this.Game.Services.GetService<IPlayerControllerRepositoryService>();
		Diagnostics.Assert(playerControllerRepository != null);
		bool canSendOrders = playerControllerRepository.ActivePlayerController.CanSendOrders();
		// Only a change in whether orders can be sent matters. When orders stop being allowed, any
		// open message panel and city-name dialog are closed. The rename button itself is updated
		// on the next RefreshContent.
		if (this.interactionsAllowed == canSendOrders)
		{
			return;
		}
		this.interactionsAllowed = canSendOrders;
		if (!this.interactionsAllowed)
		{
			if (MessagePanel.Instance.IsVisible)
			{
				MessagePanel.Instance.Hide(false);
			}
			CityNameModalPanel cityNameModalPanel = Services.GetService<IGuiService>().GetGuiPanel<CityNameModalPanel>();
			if (cityNameModalPanel.IsVisible)
			{
				cityNameModalPanel.Hide(false);
			}
		}
	}

	private void OnRenameCityCB(GameObject obj)
	{
		// The bound city is passed as the dialog's only parameter.
		base.GuiService.GetGuiPanel<CityNameModalPanel>().Show(new object[]
		{
			this.City
		});
	}

	private void OnShowTradeRoutesCB(GameObject obj)
	{
		base.GuiService.GetGuiPanel<TradeRoutesModalPanel>().Show(new object[0]);
	}

	private void RefreshButtons()
	{
		this.RenameButton.AgeTransform.Enable = this.interactionsAllowed;
		IPlayerControllerRepositoryService playerControllerRepository = this.Game.Services.GetService<IPlayerControllerRepositoryService>();
		// Renaming is allowed only when the panel's empire has the same index as the active
		// player's empire and orders can be sent. Foreign cities get the button disabled and an
		// empty tooltip.
		int activeEmpireIndex = playerControllerRepository.ActivePlayerController.Empire.Index;
		if (this.Empire.Index != activeEmpireIndex)
		{
			this.RenameButton.AgeTransform.Enable = false;
			this.RenameButton.AgeTransform.AgeTooltip.Content = string.Empty;
		}
		else
		{
			this.RenameButton.AgeTransform.Enable = this.interactionsAllowed;
			this.RenameButton.AgeTransform.AgeTooltip.Content = "%RegionRenameCityDescription";
		}
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		Diagnostics.Assert(playerControllerRepository != null);
		// The order state is cached before requesting a refresh, so RefreshButtons uses the
		// current value.
		this.interactionsAllowed = playerControllerRepository.ActivePlayerController.CanSendOrders();
		this.NeedRefresh = true;
		yield break;
	}

	protected override IEnumerator OnHide(bool instant)
	{
		// Clearing the flag stops a pending refresh from running for a panel that is being hidden.
		this.NeedRefresh = false;
		return base.OnHide(instant);
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		// The row delegates must exist before RefreshContent runs, because the table refresh calls
		// them for every village and resource row.
		this.EndTurnService = Services.GetService<IEndTurnService>();
		this.WorldPositionningService = base.Game.Services.GetService<IWorldPositionningService>();
		GuiSimulation.Instance.Clear();
		this.updateVillageDelegate = new AgeTransform.RefreshTableItem<Village>(this.UpdateVillage);
		this.updateResourceDelegate = new AgeTransform.RefreshTableItem<PointOfInterest>(this.UpdateResource);
		yield break;
	}

	protected override void OnUnloadGame(IGame game)
	{
		// Unbinding first detaches every event handler before the panel is hidden and its services
		// and delegates are dropped.
		this.Unbind();
		base.Hide(true);
		this.updateVillageDelegate = null;
		this.updateResourceDelegate = null;
		this.WorldPositionningService = null;
		this.EndTurnService = null;
		this.ResourcesTable.DestroyAllChildren();
		GuiSimulation.Instance.Clear();
		base.OnUnloadGame(game);
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		// Enables the refresh loop that NeedRefresh feeds, and installs the comparer that
		// ResourcesTable.Sort uses in RefreshResources.
		base.UseRefreshLoop = true;
		this.ResourcesTable.ChildrenComparer = new RegionPanel.ResourceOccurenceComparer();
		yield break;
	}

	protected override void OnUnload()
	{
		// The rows are destroyed before the comparer is removed.
		this.ResourcesTable.DestroyAllChildren();
		this.ResourcesTable.ChildrenComparer = null;
		base.OnUnload();
	}

	public AgePrimitiveImage NoControlledEmpireImage;

	public AgePrimitiveImage ControllingEmpireImage;

	public AgeControlButton NavigateNext;

	public AgeControlButton NavigatePrevious;

	public AgePrimitiveLabel RegionName;

	public AgeControlButton RenameButton;

	public AgePrimitiveLabel MinorFactionTitle;

	public AgePrimitiveImage MinorFactionImage;

	public AgeTransform NoMinorFactionTitle;

	public AgeTransform MinorVillagesTable;

	public Transform MinorVillageOccurencePrefab;

	public AgeTransform ResourcesTable;

	public AgeTransform NoResourcesTitle;

	public Transform ResourceOccurencePrefab;

	public AgePrimitiveLabel TradeRoutesTitleLabel;

	public TradeRoutesIncomeEnumerator TradeRoutesIncomeEnumerator;

	public AgePrimitiveLabel NoTradeRoutesLabel;

	public AgePrimitiveLabel OwnershipPercentage;

	public AgeTransform TradeRoutes;

	private DepartmentOfScience departmentOfScience;

	private DepartmentOfCreepingNodes departmentOfCreepingNode;

	private Empire empire;

	private City city;

	private Region region;

	private IEndTurnService endTurnService;

	private AgeTransform.RefreshTableItem<Village> updateVillageDelegate;

	private AgeTransform.RefreshTableItem<PointOfInterest> updateResourceDelegate;

	/// <summary>
	/// Holds the status element name for the row that UpdateVillage is currently filling.
	/// </summary>
	private string villageStatusName = string.Empty;

	/// <summary>
	/// Cached result of CanSendOrders. It is used to detect changes in client state and to enable
	/// the rename button.
	/// </summary>
	private bool interactionsAllowed = true;

	private string localizedControlDescription = string.Empty;
}
