/*
 * Drives one row of an infected-city list: Bind attaches the row to a City and subscribes to the
 * city's property, garrison and empire refresh events, each of which calls RefreshContent to
 * redraw region, minor faction, FIDS outputs, garrison size, integration status, resources and the
 * raze controls. Bind must run before any other member, because almost every method reads
 * InfectedCity, its Empire and ConstructionQueue without checking them. Unbind, also called from
 * OnDestroy, removes the subscriptions and clears per-city state. Raze requests go through a
 * yes/no popup and then post cancel, queue, transfer or destroy orders through the active
 * PlayerController, whose ticket callbacks refresh the row again. The static CurrentCity and FIDS
 * lists are shared by every row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Runtime;
using UnityEngine;
using System.ComponentModel;
using System.Linq;
using Cyrotor.Xml.Serialization;
using Cyrotor.Unity.Audio;

public class InfectedCityLine : SortedLine
{
	public City InfectedCity { get; private set; }
	public System.IComparable Comparable { get; set; }

	/// <summary>
	/// Returns a fixed placeholder string when no city is bound, because reading Region through a
	/// null InfectedCity would throw.
	/// </summary>
	public string RegionName
		{
			get
			{
				if(InfectedCity != null)
				{
					return InfectedCity.Region.LocalizedName;
				}
				return "ZZZZZZZ";
			}
		}
	
	/// <summary>
	/// Returns the minor-faction label's text, not data read from the city, so it holds whatever
	/// ShowMinorFaction last wrote and is empty when the region has no minor empire.
	/// </summary>
	public string CityFaction
		{
			get
			{
				if(InfectedCity != null)
				{
					return MinorFactionName.Text;
				}
				return "ZZZZZZZ";
			}
		}

	public float CityFood
		{
			get
			{
				if(InfectedCity != null)
				{
					return InfectedCity.GetPropertyValue(SimulationProperties.DistrictFood);
				}
				return 0;
			}
		}
		
	public float CityIndustry
		{
			get
			{
				if(InfectedCity != null)
				{
					return InfectedCity.GetPropertyValue(SimulationProperties.DistrictIndustry);
				}
				return 0;
			}
		}
		
	public float CityScience
		{
			get
			{
				if(InfectedCity != null)
				{
					return InfectedCity.GetPropertyValue(SimulationProperties.DistrictScience);
				}
				return 0;
			}
		}
		
	public float CityDust
		{
			get
			{
				if(InfectedCity != null)
				{
					return InfectedCity.GetPropertyValue(SimulationProperties.DistrictDust);
				}
				return 0;
			}
		}
		
	public float CityEmpirePoint
		{
			get
			{
				if(InfectedCity != null)
				{
					return InfectedCity.GetPropertyValue(SimulationProperties.DistrictCityPoint);
				}
				return 0;
			}
		}
		
	/// <summary>
	/// Counts only the region resources that GetVisibleResources keeps, which are those whose
	/// visibility technology the city's empire has researched.
	/// </summary>
	public int CityResources
		{
			get
			{
				if(InfectedCity != null)
				{
					return GetVisibleResources().Count;
				}
				return 0;
			}
		}
		
	public float CityGarrison
		{
			get
			{
				if(InfectedCity != null)
				{
					return InfectedCity.CurrentUnitSlot;
				}
				return 0;
			}
		}
		
	/// <summary>
	/// Returns the index of the last non-infected owner as a float, not a progress value.
	/// </summary>
	public float CityIntegration
		{
			get
			{
				if(InfectedCity != null)
				{
					return InfectedCity.LastNonInfectedOwnerIndex;
				}
				return 0;
			}
		}

	public ConstructionQueue ConstructionQueue { get; private set; }

	/// <summary>
	/// Rebinding first runs Unbind, which removes the old subscriptions and also destroys the
	/// resource table children and clears GuiSimulation before the new city is attached.
	/// </summary>
	public void Bind(City city, GameObject client)
	{
		if (InfectedCity != null)
		{
			this.Unbind();
		}
		this.InfectedCity = city;
		// These three subscriptions all lead to RefreshContent, so any property change, garrison
		// change or empire refresh redraws the whole row.
		this.InfectedCity.Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(Village_Refreshed);
		(this.InfectedCity as IGarrison).StandardUnitCollectionChange += new CollectionChangeEventHandler(this.Garrison_Refreshed);

		DepartmentOfIndustry departmentOfIndustry = this.InfectedCity.Empire.GetAgency<DepartmentOfIndustry>();
		this.ConstructionQueue = departmentOfIndustry.GetConstructionQueue(this.InfectedCity);
		departmentOfCreepingNode = InfectedCity.Empire.GetAgency<DepartmentOfCreepingNodes>();
		if (this.InfectedCity.Empire != null)
		{
			this.InfectedCity.Empire.Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Simulation_Refreshed);
		}
		this.selectionClient = client;
		if (GarrisonShortcutButton != null)
		{
			GarrisonShortcutButton.OnActivateObject = base.gameObject;
		}

		// FidsOutputs, FidsTypes and GuiSimulation.Instance.FIMSTooltipTotal are indexed in
		// parallel, so FidsTypes must be assigned and at least as long as the outputs reached
		// here; the loop stops at the first output without a tooltip, skipping all later ones.
		for(int i = 0; i < FidsOutputs.Length; i++)
			{
				if (FidsOutputs[i].AgeTransform.AgeTooltip == null)
				{
					break;
				}
				SimulationPropertyTooltipData simulationPropertyTooltipData = FidsOutputs[i].AgeTransform.AgeTooltip.ClientData as SimulationPropertyTooltipData;
				// The tooltip data is created once per label; on later binds only its Context is
				// pointed at the new city.
				if (simulationPropertyTooltipData == null)
				{
					FidsOutputs[i].AgeTransform.AgeTooltip.Class = "FIDS";
					FidsOutputs[i].AgeTransform.AgeTooltip.Content = FidsTypes[i];
					simulationPropertyTooltipData = new SimulationPropertyTooltipData(FidsTypes[i], GuiSimulation.Instance.FIMSTooltipTotal[i], InfectedCity);
					FidsOutputs[i].AgeTransform.AgeTooltip.ClientData = simulationPropertyTooltipData;
				}
				else
				{
					simulationPropertyTooltipData.Context = InfectedCity;
				}	
			}

		IGameService gameService = Services.GetService<IGameService>();
		this.PlayerController = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController;
		this.WorldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();

		this.updateResourceDelegate = new AgeTransform.RefreshTableItem<PointOfInterest>(this.UpdateResource);		
		// The raze controls start disabled and half transparent; RefreshContent later sets their
		// real state from CanRazeCity.
		bool shouldBeEnable = false;
		RazeOvergrownCityButton.AgeTransform.Enable = shouldBeEnable;
		RazeOvergrownCityButton.AgeTransform.Alpha = ((!RazeOvergrownCityButton.AgeTransform.Enable) ? 0.5f : 1f);
		ActionToogle.AgeTransform.Enable = shouldBeEnable;
		ActionToogle.AgeTransform.Alpha = ((!RazeOvergrownCityButton.AgeTransform.Enable) ? 0.5f : 1f);
	}

	/// <summary>
	/// Leaves the row safe to rebind or destroy; every step runs even when no city is bound.
	/// </summary>
	public void Unbind()
	{
		this.PlayerController = null;
		this.WorldPositionningService = null;
		if (this.InfectedCity != null)
		{
			this.updateResourceDelegate = null;
			if (this.InfectedCity.Empire != null)
			{
				// Removing a freshly created delegate works because delegate equality compares
				// target and method, so it matches the handler added in Bind.
				this.InfectedCity.Empire.Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Simulation_Refreshed);
			}
			(this.InfectedCity as IGarrison).StandardUnitCollectionChange -= new CollectionChangeEventHandler(this.Garrison_Refreshed);
			this.InfectedCity.Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Village_Refreshed);
			this.InfectedCity = null;
		}
		this.ConstructionQueue = null;
		// Emptying the surplus list makes the next turn estimate start without stock carried over
		// from the previous city.
		this.previousConstructionSurplus.Clear();
		this.departmentOfCreepingNode = null;
		this.selectionClient = null;
		if (this.GarrisonShortcutButton != null)
		{
			this.GarrisonShortcutButton.OnActivateObject = null;
		}
		for (int i = 0; i < this.FidsOutputs.Length; i++)
		{
			SimulationPropertyTooltipData sppTooltipData = this.FidsOutputs[i].AgeTransform.AgeTooltip.ClientData as SimulationPropertyTooltipData;
			if (sppTooltipData != null)
			{
				sppTooltipData.Context = null;
			}
		}
		this.ResourcesTable.DestroyAllChildren();
		GuiSimulation.Instance.Clear();
	}

	/// <summary>
	/// When the city is in an encounter the whole row is disabled with a localized tooltip; the
	/// other branch only clears the tooltip and leaves Enable as it was, so re-enabling is up to
	/// the caller.
	/// </summary>
	public void DisableIfGarrisonIsInEncounter()
	{
		if (InfectedCity.IsInEncounter)
		{
			AgeTransform.Enable = false;
			AgeTooltip ageTooltip = AgeTransform.AgeTooltip;
			if (ageTooltip != null)
			{
				// Localizing descriptor
				ageTooltip.Content = AgeLocalizer.Instance.LocalizeString("%CityLockedInBattleDescription");
			}
		}
		else
		{
			AgeTooltip ageTooltip = AgeTransform.AgeTooltip;
			if (ageTooltip != null)
			{
				ageTooltip.Content = null;
			}
		}
	}

	/// <summary>
	/// A full garrison, for example 4 of 4 slots, disables the row and turns the size label red;
	/// below the maximum the label goes back to white and the shortcut tooltip is cleared, but
	/// Enable is not restored here.
	/// </summary>
	public void DisableIfNoSlotLeft()
	{
		if (InfectedCity.CurrentUnitSlot >= InfectedCity.MaximumUnitSlot)
		{
			AgeTransform.Enable = false;
			GarrisonSize.TintColor = Color.red;
			AgeTooltip ageTooltip = GarrisonShortcutButton.AgeTransform.AgeTooltip;
			if (ageTooltip != null)
			{
				ageTooltip.Content = AgeLocalizer.Instance.LocalizeString("%VillageFullDescription");
			}
		}
		else
		{
			GarrisonSize.TintColor = Color.white;
			AgeTooltip ageTooltip = GarrisonShortcutButton.AgeTransform.AgeTooltip;
			if (ageTooltip != null)
			{
				ageTooltip.Content = null;
			}
		}
	}

	/// <summary>
	/// Does nothing unless a city with a region is bound, which also covers events that arrive
	/// after Unbind.
	/// </summary>
	public void RefreshContent()
	{
		if (this.InfectedCity != null && this.InfectedCity.Region != null)
		{
			IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
			Diagnostics.Assert(guiPanelHelper != null, "Unable to access GuiPanelHelper");
			// Resetting both the surplus list and alreadyPassedTurns makes ComputeRemainingTurn
			// estimate only the head construction, not a running total left over from earlier
			// refreshes.
			this.previousConstructionSurplus.Clear();
			this.alreadyPassedTurns = 0;
			this.RegionTitle.Text = this.InfectedCity.Region.LocalizedName;
			this.ShowMinorFaction();
			// Bounded by both FidsTypes and FidsOutputs, so extra entries in either list are
			// ignored; FidsColors is indexed the same way.
			for (int i = 0; i < FidsTypes.Count; i++)
			{
				if(i < FidsOutputs.Length)
				{
					FidsOutputs[i].Text = GuiFormater.FormatGui(this.InfectedCity.GetPropertyValue(FidsTypes[i]), false, false, false, 0);
					FidsOutputs[i].TintColor = FidsColors[i];
				}
			}
			// Shows used over maximum garrison slots, for example "3/5".
			GarrisonSize.Text = GuiFormater.FormatGui(this.InfectedCity.CurrentUnitSlot) + "/" + GuiFormater.FormatGui(this.InfectedCity.MaximumUnitSlot);
			GuiEmpire guiEmpire = new GuiEmpire(InfectedCity.LastNonInfectedOwner);
			if (guiEmpire != null)
			{
				IntegratedFaction.Image = guiEmpire.GuiFaction.GetImageTexture(GuiPanel.IconSize.LogoLarge, true);
			}
			Faction faction = this.InfectedCity.LastNonInfectedOwner.Faction;
			// A tooltip with integration descriptors is set only when the previous owner's
			// affinity differs from the current empire's; each loop pass overwrites Content, so
			// the last descriptor's name is the one shown.
			if (faction != null && faction.Affinity.Name != this.InfectedCity.Empire.Faction.Affinity.Name)
			{
				IntegratedFaction.AgeTransform.AgeTooltip.Class = "Descriptor";
				IntegratedFaction.AgeTransform.AgeTooltip.ClientData = InfectedCity.Empire;
				List<string> list = new List<string>();
				foreach (SimulationDescriptor current in faction.GetIntegrationDescriptors())
				{
					IntegratedFaction.AgeTransform.AgeTooltip.Content = current.Name;
				}
			}
			else
			{
				IntegratedFaction.AgeTransform.AgeTooltip.Class = string.Empty;
				IntegratedFaction.AgeTransform.AgeTooltip.ClientData = null;
				IntegratedFaction.AgeTransform.AgeTooltip.Content = "%OCPanelIntegratedFactionSameAffinityTooltip";
			}
			bool alreadyHasRazeCityAsLastConstruction = GetCurrentConstructionRaze() != null;
			DepartmentOfPlanificationAndDevelopment dpplanification = InfectedCity.Empire.GetAgency<DepartmentOfPlanificationAndDevelopment>() as DepartmentOfPlanificationAndDevelopment;
			// The turn count is shown only while the queue has work, its head is not the raze
			// action, and the previous owner's faction is not yet integrated; otherwise, including
			// an empty queue, the row shows the integrated status text.
			if (this.ConstructionQueue.PendingConstructions.Count > 0 && !alreadyHasRazeCityAsLastConstruction && !dpplanification.HasIntegratedFaction(InfectedCity.LastNonInfectedOwner.Faction))
			{				
				int worstNumberOfTurn;
				bool checkPrerequisites;
				int integratedCityTurn = ComputeRemainingTurn(InfectedCity, this.ConstructionQueue.Peek(), this.previousConstructionSurplus, ref this.alreadyPassedTurns, out worstNumberOfTurn, out checkPrerequisites);
				IntegrationTurns.Text = string.Format(AgeLocalizer.Instance.LocalizeString("%TurnsToIntegrate"), integratedCityTurn);
			}
			else
			{
				IntegrationTurns.Text = AgeLocalizer.Instance.LocalizeString("%FactionStatusIntegrated");
			}

			bool shouldBeEnable = CanRazeCity();
			bool razeOvergrownCityCooldownReached = OvergrownCityRazeCooldownReached();
			RazeOvergrownCityButton.AgeTransform.Enable = shouldBeEnable;
			RazeOvergrownCityButton.AgeTransform.Alpha = ((!RazeOvergrownCityButton.AgeTransform.Enable) ? 0.5f : 1f);
			ActionToogle.AgeTransform.Enable = shouldBeEnable;
			ActionToogle.AgeTransform.Alpha = (!shouldBeEnable ? 0.5f : 1f);
			ConstructibleActionIcon.AgeTransform.Alpha = (!shouldBeEnable ? 0.5f : 1f);
			ActionToogle.State = false;
			// Tooltip priority: siege first, then an already queued raze, which also switches the
			// toggle on, then a finished cooldown, and last the number of turns left.
			if (InfectedCity.BesiegingEmpire != null)
			{
				ActionToogle.AgeTransform.AgeTooltip.Content = RazeOvergrownCityNotAvailableCityUnderSiegeString;
			}
			else if (alreadyHasRazeCityAsLastConstruction)
			{
				ActionToogle.AgeTransform.AgeTooltip.Content = RazeOvergrownCityQueuedDescriptionString;
				ActionToogle.State = true;
			}
			else if (razeOvergrownCityCooldownReached)
			{
				ActionToogle.AgeTransform.AgeTooltip.Content = RazeOvergrownCityDescriptionString;
			}
			else
			{
				int remainTurns = OvergrownCityRazeCooldownRemainTurns();
				ActionToogle.AgeTransform.AgeTooltip.Content = String.Format(AgeLocalizer.Instance.LocalizeString(RazeOvergrownCityOnCooldownDescriptionString), remainTurns);
			}
			// Keeps the ModifierSector animation running exactly while the toggle is on, starting
			// or resetting it only when its state differs.
			if (ActionToogle.State && !ModifierSector.IsStarted())
			{
				ModifierSector.StartAnimation();
			}
			else if (!ActionToogle.State && ModifierSector.IsStarted())
			{
				ModifierSector.Reset();
			}
			this.RefreshResources();
		}
	}

	protected virtual void OnDestroy()
	{
		this.Unbind();
	}

	private void Village_Refreshed(object sender)
	{
		this.RefreshContent();
	}
	
	private void Garrison_Refreshed(object sender, CollectionChangeEventArgs e)
	{
		this.RefreshContent();
	}

	/// <summary>
	/// With no visible resources the existing children are only made transparent, not destroyed, so
	/// they can be reused on a later refresh.
	/// </summary>
	private void RefreshResources()
	{
		List<PointOfInterest> visibleResources = this.GetVisibleResources();		
		if (visibleResources.Count > 0)
		{
			// ReserveChildren instantiates from the static ResourceLeechPrefab, which must be
			// assigned before the first refresh that finds a visible resource.
			ResourcesTable.ReserveChildren(visibleResources.Count, ResourceLeechPrefab, "Resource");
			this.ResourcesTable.RefreshChildrenIList<PointOfInterest>(visibleResources, this.updateResourceDelegate, false, false);
			this.ResourcesTable.Sort();
			this.ResourcesTable.ArrangeChildren();
			this.ResourcesTable.ApplyDirtyStructure();
		}
		else
		{
			for (int i = 0; i < ResourcesTable.GetChildren().Count; i++)
			{
				ResourcesTable.GetChildren()[i].Alpha = 0;
			}
		}
	}

	/// <summary>
	/// A resource is kept only when its definition has a VisibilityTechnology entry and that
	/// technology is Researched for the city's empire; resources without the entry are always left
	/// out.
	/// </summary>
	private List<PointOfInterest> GetVisibleResources()
	{
		List<PointOfInterest> visibleResources = new List<PointOfInterest>();
		DepartmentOfScience departmentOfScience = this.InfectedCity.Empire.GetAgency<DepartmentOfScience>();
		ReadOnlyCollection<PointOfInterest> readOnlyCollection = GuiSimulation.Instance.FilterRegionResources(this.InfectedCity.Region);
		for (int i = 0; i < readOnlyCollection.Count; i++)
		{
			PointOfInterest pointOfInterest = readOnlyCollection[i];
			string visibilityTechnology = string.Empty;
			if (pointOfInterest.PointOfInterestDefinition.TryGetValue("VisibilityTechnology", out visibilityTechnology) && departmentOfScience.GetTechnologyState(visibilityTechnology) == DepartmentOfScience.ConstructibleElement.State.Researched)
			{
				visibleResources.Add(pointOfInterest);
			}
		}
		return visibleResources;
	}

	/// <summary>
	/// Ignored while the raze confirmation popup is open; the switch and garrison shortcut
	/// callbacks below have no such guard.
	/// </summary>
	private void OnDoubleClickLineCB(GameObject obj)
	{
		if (this.WaitingConfirmationPopupResponse)
		{
			return;
		}
		// CurrentCity is static, so it holds the city of whichever row was clicked last, across
		// all rows.
		CurrentCity = InfectedCity;
		SelectionToggle.State = true;

		if (selectionClient != null)
		{
			// Unity's SendMessage calls the method with this name on the components of the client
			// object passed to Bind.
			selectionClient.SendMessage("OnDoubleClickInfectedCityLine");
		}
	}

	private void OnSwitchLine(GameObject obj)
	{
		CurrentCity = InfectedCity;
		SelectionToggle.State = true;
		if (selectionClient != null)
		{
			selectionClient.SendMessage("OnSelectInfectedCity");
		}
	}

	private void OnGarrisonShortcutCB(GameObject obj)
	{
		CurrentCity = InfectedCity;
		SelectionToggle.State = true;
		if (selectionClient != null)
		{
			selectionClient.SendMessage("OnInfectedCityGarrisonShortcut");
		}
	}
	
	/// <summary>
	/// Leaves the label and icon unchanged when the panel helper has no element for the name; the
	/// icon tooltip is copied only when an icon texture is also found.
	/// </summary>
	private void RefreshMinorFaction(StaticString factionName)
	{
		IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		Diagnostics.Assert(guiPanelHelper != null, "Unable to access GuiPanelHelper");
		GuiElement guiElement;
		if (guiPanelHelper.TryGetGuiElement(factionName, out guiElement))
		{			
			// Shortens the localized title to fit the label, marking the cut with '.', and writes
			// the result into truncatedTitle.
			AgeUtils.TruncateString(AgeLocalizer.Instance.LocalizeString(guiElement.Title), this.MinorFactionName, out truncatedTitle, '.');
			this.MinorFactionName.Text = truncatedTitle;
			this.MinorFactionName.AgeTransform.AgeTooltip.Class = string.Empty;
			this.MinorFactionName.AgeTransform.AgeTooltip.Content = guiElement.Description;
			Texture2D image;
			if (guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out image))
			{
				this.MinorFaction.Image = image;
				this.MinorFaction.AgeTransform.AgeTooltip.Copy(this.MinorFactionName.AgeTransform.AgeTooltip);
			}
		}
	}

	/// <summary>
	/// Clears the icon and label first, so a region without a minor empire ends up showing nothing.
	/// </summary>
	private void ShowMinorFaction()
	{
		this.MinorFaction.Image = null;
		this.MinorFactionName.Text = string.Empty;
		if (InfectedCity.Region.MinorEmpire != null)
		{
			BarbarianCouncil barbarianCouncil = InfectedCity.Region.MinorEmpire.GetAgency<BarbarianCouncil>();
			bool villageExplored = false;
			for (int i = 0; i < barbarianCouncil.Villages.Count; i++)
			{
				// A village counts as explored when its position's exploration bits share at least
				// one bit with the active player's empire bits; one explored village is enough to
				// reveal the real faction.
				if ((this.WorldPositionningService.GetExplorationBits(barbarianCouncil.Villages[i].WorldPosition) & this.PlayerController.Empire.Bits) > 0)
				{
					villageExplored = true;
					break;
				}
			}
			if (villageExplored)
			{
				if (InfectedCity.Region.MinorEmpire.Faction != null)
				{
					RefreshMinorFaction(InfectedCity.Region.MinorEmpire.Faction.Name);
				}
			}
			else
			{
				// When no village is explored, a generic unknown-faction element is shown instead
				// of the real faction.
				RefreshMinorFaction("MinorFactionUnknown");
			}
		}
	}
	
	private void Simulation_Refreshed(object sender)
	{
		this.RefreshContent();
	}
	
	/// <summary>
	/// Table callback run once per visible resource through updateResourceDelegate.
	/// </summary>
	private void UpdateResource(AgeTransform tableitem, PointOfInterest resourcePoint, int index)
	{
		ResourceOccurence component = tableitem.GetComponent<ResourceOccurence>();
		if (component != null)
		{
			// A resource starts enabled when it has an improvement; a linked creeping node
			// replaces that result with whether the node is finished, even when there is no
			// improvement.
			bool enable = !(resourcePoint.PointOfInterestImprovement == null);
			if (resourcePoint.CreepingNodeGUID != GameEntityGUID.Zero && this.departmentOfCreepingNode != null)
			{
				CreepingNode nodeByGUID = this.departmentOfCreepingNode.GetNodeByGUID(resourcePoint.CreepingNodeGUID);
				if (nodeByGUID != null)
				{
					enable = !nodeByGUID.IsUnderConstruction;
				}
			}
			component.RefreshContent(resourcePoint, enable, this.InfectedCity.Empire, this.InfectedCity);
			component.AgeTransform.AgeTooltip.Anchor = this.ResourcesGroup;
		}
	}

	/// <summary>
	/// Fills turn, time, cost and prerequisite results from QueueGuiItem, adds finite turn counts
	/// into alreadyPassedTurns, and returns the formatted turn text parsed back to an int. Example:
	/// with alreadyPassedTurns at 0 and a worst case of 3 turns, the total becomes 3 and 3 is
	/// returned; with a worst case of 0, Mathf.Max makes it at least 1.
	/// </summary>
	private int ComputeRemainingTurn(City city, Construction construction, List<ConstructionResourceStock> previousConstructionSurplus, ref int alreadyPassedTurns, out int worstNumberOfTurn, out bool checkPrerequisites)
	{
		worstNumberOfTurn = -1;
		checkPrerequisites = false;
		string turnsText;
		float worstTime = -1f;
		float cost = -1f;
		QueueGuiItem.GetConstructionTurnInfos(city, construction, previousConstructionSurplus, out worstNumberOfTurn, out worstTime, out cost, out checkPrerequisites);
		// int.MaxValue is left out of the running total, which would otherwise overflow.
		if (worstNumberOfTurn >= 0 && worstNumberOfTurn != int.MaxValue)
		{
			alreadyPassedTurns += worstNumberOfTurn;
		}
		if (worstNumberOfTurn == int.MaxValue)
		{
			turnsText = QueueGuiItem.FormatNumberOfTurns(worstNumberOfTurn);
		}
		else if (worstNumberOfTurn == 0)
		{
			turnsText = QueueGuiItem.FormatNumberOfTurns(Mathf.Max(1, alreadyPassedTurns));
		}
		else
		{
			turnsText = QueueGuiItem.FormatNumberOfTurns(Mathf.Max(1, alreadyPassedTurns));
		}
		// Dims the whole row to 0.666 alpha when the construction's prerequisites are not met.
		this.AgeTransform.Alpha = ((!checkPrerequisites) ? 0.666f : 1f);
		if (cost == 0f)
		{
			Diagnostics.LogWarning("The worst cost is 0. Construction = {0}.", new object[]
				{
					construction.ConstructibleElement.Name
				});
			cost = 1f;
		}
		return int.Parse(turnsText);
	}

	/// <summary>
	/// If a raze is already queued, the click cancels it right away with no popup; otherwise it
	/// asks for confirmation, and the waiting flag blocks further requests until ConfirmAction
	/// runs.
	/// </summary>
	private void OnRazeOvergrownCityCB(GameObject obj)
	{
		if (WaitingConfirmationPopupResponse)
		{
			return;
		}
		// Formatting with an empty argument array returns the localized confirmation text as it
		// is.
		string text = string.Format(AgeLocalizer.Instance.LocalizeString(ConfirmOrderRazeOvergrownCityString), new object[0]);
		Construction construction = GetCurrentConstructionRaze();
		if (construction != null)
		{
			DoRazeInfectedCity();
		}
		else
		{
			WaitingConfirmationPopupResponse = true;
			MessagePanel.Instance.Show(text, string.Empty, MessagePanelButtons.YesNo, ConfirmAction, MessagePanelType.IMPORTANT, new MessagePanelButton[0]);
		}
	}

	/// <summary>
	/// Does the same as OnRazeOvergrownCityCB for the toggle control.
	/// </summary>
	private void OnToggleRazeOvergrownCityCB(GameObject obj)
	{
		if (WaitingConfirmationPopupResponse)
		{
			return;
		}
		
		string text = string.Format(AgeLocalizer.Instance.LocalizeString(ConfirmOrderRazeOvergrownCityString), new object[0]);
		Construction construction = GetCurrentConstructionRaze();
		if (construction != null)
		{
			DoRazeInfectedCity();
		}
		else
		{
			WaitingConfirmationPopupResponse = true;
			MessagePanel.Instance.Show(text, string.Empty, MessagePanelButtons.YesNo, ConfirmAction, MessagePanelType.IMPORTANT, new MessagePanelButton[0]);
		}
	}

	/// <summary>
	/// The waiting flag is cleared whatever the answer, and a Yes acts only if the row is still
	/// bound.
	/// </summary>
	private void ConfirmAction(object sender, MessagePanelResultEventArgs e)
	{
		this.WaitingConfirmationPopupResponse = false;

		if (e.Result == MessagePanelResult.Yes)
		{
			if (InfectedCity != null)
			{
				DoRazeInfectedCity();
			}
		}

		// Sets the toggle from the queue as it is right now; once the posted order's ticket is
		// raised, OnOrderResponse redraws the row again through RefreshContent.
		ActionToogle.State = GetCurrentConstructionRaze() != null;
		if (ActionToogle.State && !ModifierSector.IsStarted())
		{
			ModifierSector.StartAnimation();
		}
		else if (!ActionToogle.State && ModifierSector.IsStarted())
		{
			ModifierSector.Reset();
		}
	}

	/// <summary>
	/// Three paths: cancel a queued raze; otherwise, when the registry setting turns immediate raze
	/// off, queue the raze constructible; otherwise move the garrison out and destroy the city at
	/// once.
	/// </summary>
	private void DoRazeInfectedCity()
	{		
		Construction constructionRaze = GetCurrentConstructionRaze();
		if (constructionRaze != null)
		{			
			OrderCancelConstruction order = new OrderCancelConstruction(InfectedCity.Empire.Index, InfectedCity.GUID, constructionRaze.GUID);
			Ticket ticket;
			PlayerController.PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(OnOrderResponse));
		}
		else
		{
			// The immediate-raze setting defaults to true when it is missing, so the delayed path
			// is used only when it is set to false.
			bool delayedRaze = !Cyrotor.Unity.Runtime.Runtime.Registry.GetValue<bool>(gameplaySettingOvergrownCityImmediateRazePath,true);
			if (delayedRaze)
			{				
				DepartmentOfIndustry agencyIndustry = InfectedCity.Empire.GetAgency<DepartmentOfIndustry>();
				IEnumerable<DepartmentOfIndustry.ConstructibleElement> constructiblesEnumerable = agencyIndustry.ConstructibleElementDatabase.GetAvailableConstructibleElementsAsEnumerable();
				DepartmentOfIndustry.ConstructibleElement constructibleElement = constructiblesEnumerable.FirstOrDefault((DepartmentOfIndustry.ConstructibleElement m) => m.Name == CityConstructibleActionInfectedRaze);
				OrderQueueConstruction orderConstruction = new OrderQueueConstruction(InfectedCity.Empire.Index, InfectedCity.GUID, constructibleElement, string.Empty);
				Ticket postOrderResponse;
				PlayerController.PostOrder(orderConstruction, out postOrderResponse, new EventHandler<TicketRaisedEventArgs>(OnOrderResponse));
			}
			else
			{
				WorldPosition firstAvailablePositionForArmyCreation = GetFirstAvailablePositionForArmyCreation();
				// The garrison is moved into a new army only when there are standard units and a
				// valid position nearby; otherwise the city is destroyed straight away.
				if (InfectedCity.StandardUnits.Count > 0 && firstAvailablePositionForArmyCreation.IsValid)
				{
					OrderTransferGarrisonToNewArmy order = new OrderTransferGarrisonToNewArmy(InfectedCity.Empire.Index, InfectedCity.GUID, InfectedCity.Units.Select((Unit m) => m.GUID).ToArray(), firstAvailablePositionForArmyCreation, StaticString.Empty, false, false, false);
					Ticket ticket;
					PlayerController.PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(OrderTransferGarrisonToNewArmy_TicketRaised));
				}
				else
				{
					SendOrderDestroyCity();
				}
			}
		}
	}

	private void OnOrderResponse(object sender, TicketRaisedEventArgs args)
	{
		RefreshContent();
	}

	/// <summary>
	/// The city is destroyed only after the transfer ticket reports Processed; any other result
	/// leaves the city standing.
	/// </summary>
	private void OrderTransferGarrisonToNewArmy_TicketRaised(object sender, TicketRaisedEventArgs e)
	{
		if (e.Result == PostOrderResponse.Processed)
		{
			SendOrderDestroyCity();
		}
	}

	/// <summary>
	/// Posted without a ticket callback, so no refresh follows from this order.
	/// </summary>
	private void SendOrderDestroyCity()
	{
		OrderDestroyCity order = new OrderDestroyCity(InfectedCity.Empire.Index, InfectedCity.GUID, true, true, -1);
		PlayerController.PostOrder(order);
	}

	WorldPosition GetFirstAvailablePositionForArmyCreation()
	{
		// Searches for a ground tile for the new army, passing 3 and ignoring armies and fog of
		// war.
		return DepartmentOfDefense.GetFirstAvailablePositionToTransferGarrisonUnits(InfectedCity, 3, PathfindingMovementCapacity.Ground, PathfindingFlags.IgnoreArmies | PathfindingFlags.IgnoreFogOfWar);
	}

	/// <summary>
	/// Turns left equal owned turn plus cooldown minus current turn. Example: owned on turn 10 with
	/// a 5-turn cooldown, on turn 12 this returns 3; on turn 16 it returns -1.
	/// </summary>
	private int OvergrownCityRazeCooldownRemainTurns()
	{			
		IGameService gameservice = Services.GetService<IGameService>();		
		int currentTurn = (gameservice.Game as Game).Turn;
		int ownedTurn = (int)InfectedCity.SimulationObject.GetPropertyValue(SimulationProperties.CityOwnedTurn);
		int cooldownInTurns = (int)InfectedCity.SimulationObject.GetPropertyValue(SimulationProperties.OvergrownCityRazeCityCooldownInTurns);
		return ownedTurn + cooldownInTurns - currentTurn; 
	}

	/// <summary>
	/// Zero or negative remaining turns count as reached.
	/// </summary>
	private bool OvergrownCityRazeCooldownReached()
	{		
		return OvergrownCityRazeCooldownRemainTurns() <= 0; 
	}

	/// <summary>
	/// A previous owner with the same affinity as the current empire counts as integrated; raze
	/// also needs no besieging empire and a finished cooldown.
	/// </summary>
	private bool CanRazeCity()
	{
		
		bool micReached = OvergrownCityRazeCooldownReached();
		DepartmentOfPlanificationAndDevelopment dpplanification = InfectedCity.Empire.GetAgency<DepartmentOfPlanificationAndDevelopment>() as DepartmentOfPlanificationAndDevelopment;
		bool integrated = dpplanification.HasIntegratedFaction(InfectedCity.LastNonInfectedOwner.Faction);
		bool sameAffinity = InfectedCity.LastNonInfectedOwner.Faction.Affinity.Name == InfectedCity.Empire.Faction.Affinity.Name;

		if(sameAffinity)
			integrated = true;

		return integrated && InfectedCity.BesiegingEmpire == null && micReached;
	}

	/// <summary>
	/// Checks only the head of the queue, so a raze queued behind another construction is not
	/// found; ConstructionQueue must have been set by Bind.
	/// </summary>
	private Construction GetCurrentConstructionRaze()
	{
		if (ConstructionQueue.PendingConstructions.Count > 0) 
		{			
			Construction construction = ConstructionQueue.Peek();
			if (construction != null && construction.ConstructibleElement is DepartmentOfIndustry.ConstructibleElement)
			{
				DepartmentOfIndustry.ConstructibleElement constructibleInfected = construction.ConstructibleElement as DepartmentOfIndustry.ConstructibleElement;
				if (constructibleInfected != null)
				{
					// Compares against OvergrownCityPanel's constant, which is this class's
					// CityConstructibleActionInfectedRaze used when queuing.
					if (constructibleInfected.Name == OvergrownCityPanel.CityConstructibleActionInfectedRaze)
					{
						return construction;
					}
				}
			}
		}

		return null;
	}

	// Object references
	public AgePrimitiveLabel RegionTitle;
	public AgePrimitiveImage MinorFaction;
	public AgePrimitiveLabel MinorFactionName;
	/// <summary>
	/// Parallel to the static FidsTypes and FidsColors lists by index.
	/// </summary>
	public AgePrimitiveLabel[] FidsOutputs;
	public AgeTransform ResourcesGroup;
	public AgeTransform ResourcesTable;
	public AgePrimitiveLabel GarrisonSize;
	public AgeControlButton GarrisonShortcutButton;
	public AgeControlToggle SelectionToggle;
	public AgeControlButton DoubleClickButton;

	public AgePrimitiveImage IntegratedFaction;
	public AgePrimitiveLabel IntegrationTurns;

	public AgeControlButton RazeOvergrownCityButton;
	public AgePrimitiveImage ConstructibleActionIcon;
	public AgeControlToggle ActionToogle;
	public AgeModifierSector ModifierSector;
	
	public static readonly StaticString ConfirmOrderRazeOvergrownCityString = "%ConfirmOrderRazeOvergrownCity";
	public static readonly StaticString RazeOvergrownCityNotAvailableCityUnderSiegeString = "%RazeOvergrownCityNotAvailableCityUnderSiege";
	public static readonly StaticString RazeOvergrownCityQueuedDescriptionString = "%RazeOvergrownCityQueuedDescription";
	public static readonly StaticString RazeOvergrownCityOnCooldownDescriptionString = "%RazeOvergrownCityOnCooldownDescription";
	public static readonly StaticString RazeOvergrownCityDescriptionString = "%RazeOvergrownCityDescription";

	/// <summary>
	/// Name of the constructible that the delayed raze path queues.
	/// </summary>
	public static StaticString CityConstructibleActionInfectedRaze = "CityConstructibleActionInfectedRaze";
	/// <summary>
	/// Registry path of the immediate-raze setting read in DoRazeInfectedCity.
	/// </summary>
	public static StaticString gameplaySettingOvergrownCityImmediateRazePath = "Gameplay/OvergrownCity/OvergrownCityRazeImmediate";

	public static Transform ResourceLeechPrefab;

	// Private variables
	private string truncatedTitle = string.Empty;
	/// <summary>
	/// Created in Bind and cleared in Unbind; RefreshResources passes it to the table so each child
	/// is filled by UpdateResource.
	/// </summary>
	private AgeTransform.RefreshTableItem<PointOfInterest> updateResourceDelegate;
	private GameObject selectionClient;
	/// <summary>
	/// Running turn total passed by ref into ComputeRemainingTurn and reset to 0 at the start of
	/// every refresh.
	/// </summary>
	private int alreadyPassedTurns;
	/// <summary>
	/// Resource stock handed to the turn estimate; cleared on refresh and on Unbind.
	/// </summary>
	private List<ConstructionResourceStock> previousConstructionSurplus = new List<ConstructionResourceStock>();
	private DepartmentOfCreepingNodes departmentOfCreepingNode;
	public PlayerController PlayerController { get; private set; }
	public IWorldPositionningService WorldPositionningService { get; set; }	
	public static City CurrentCity = null;

	/// <summary>
	/// True while the raze confirmation popup is open; raze clicks and double-clicks are ignored
	/// until ConfirmAction clears it.
	/// </summary>
	private bool WaitingConfirmationPopupResponse;
	/// <summary>
	/// Static and shared by all rows; Bind and RefreshContent index it, so it must be filled first.
	/// </summary>
	public static List<string> FidsTypes = null;
	public static List<Color> FidsColors = null;
}
