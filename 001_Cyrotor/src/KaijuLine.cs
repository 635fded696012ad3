/*
 * Shows one kaiju as a sortable line: its region, its truncated unit name, garrison fill as
 * current/maximum slots, and the region resources whose visibility technology the owning empire
 * has researched. Bind stores the kaiju and its garrison and subscribes to refreshes of the kaiju,
 * of its garrison's unit collection and of its empire. Each of those events redraws the line at
 * once through RefreshContent, which rebuilds the resource table with the delegate cached in Bind.
 * Clicks store the garrison in the static CurrentKaiju and send a named message to the bound
 * client. Unbind, also called from OnDestroy, undoes the subscriptions and destroys the resource
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using UnityEngine;
public class KaijuLine : SortedLine
{
	/// <summary>
	/// Shared by all lines; used as the template when ResourcesTable reserves resource rows.
	/// </summary>
	public static Transform ResourceLeechPrefab;
	/// <summary>
	/// Shared by all lines: the garrison of the line clicked last, read by the client after it
	/// receives a message.
	/// </summary>
	public static KaijuGarrison CurrentKaiju;
	public static List<string> FidsTypes;
	public static List<Color> FidsColors;
	public AgePrimitiveLabel RegionTitle;
	public AgePrimitiveLabel KaijuNameTitle;
	public AgePrimitiveLabel UnlocksTitle;
	public AgeTransform ResourcesGroup;
	public AgeTransform ResourcesTable;
	public AgePrimitiveLabel GarrisonSize;
	public AgeControlButton GarrisonShortcutButton;
	public AgeControlToggle SelectionToggle;
	public AgeControlButton DoubleClickButton;
	/// <summary>
	/// Cached in Bind and cleared in Unbind; RefreshResources passes it to the table to fill each
	/// row.
	/// </summary>
	private AgeTransform.RefreshTableItem<PointOfInterest> updateResourceDelegate;
	private GameObject selectionClient;
	private string temp = string.Empty;
	private List<ConstructionResourceStock> previousConstructionSurplus = new List<ConstructionResourceStock>();
	private int alreadyPassedTurns;
	/// <summary>
	/// Wrapper for the first monster-tagged garrison unit; KaijuName reads its design.
	/// </summary>
	private GuiUnit KaijuGuiUnit;
	public Kaiju Kaiju { get; private set; }
	public KaijuGarrison KaijuGarrison { get; private set; }
	public IComparable Comparable { get; set; }
	public string RegionName
	{
		get
		{
			if (Kaiju != null)
			{
				return Kaiju.Region.LocalizedName;
			}
			// Returned when no kaiju is bound; KaijuName does the same when no unit was wrapped.
			return "ZZZZZZZ";
		}
	}

	public string KaijuName
	{
		get
		{
			if (KaijuGuiUnit != null)
			{
				return GuiUnitDesign.GetTruncatedTitle(KaijuGuiUnit.UnitDesign, KaijuNameTitle);
			}
			return "ZZZZZZZ";
		}
	}

	public int Resources
	{
		get
		{
			if (Kaiju != null)
			{
				// Counts only the resources that pass the technology filter in
				// GetVisibleResources, recomputed on every read.
				return GetVisibleResources().Count;
			}
			return 0;
		}
	}

	public int Unlocks => 0;

	public float GarrisonUnits
	{
		get
		{
			if (Kaiju != null)
			{
				// Guarded by Kaiju although it reads KaijuGarrison; Bind and Unbind set and clear
				// both together.
				return KaijuGarrison.CurrentUnitSlot;
			}
			return 0f;
		}
	}

	public PlayerController PlayerController { get; private set; }

	public IWorldPositionningService WorldPositionningService { get; set; }

	/// <summary>
	/// Unlike the city line, binding the same kaiju again still unbinds and resubscribes. kaiju
	/// must not be null, and its garrison must hold a unit whose design carries the monster tag,
	/// because First throws InvalidOperationException when nothing matches.
	/// </summary>
	public void Bind(Kaiju kaiju, GameObject client)
	{
		if (Kaiju != null)
		{
			Unbind();
		}
		Kaiju = kaiju;
		KaijuGarrison = kaiju.KaijuGarrison;
		Kaiju.Refreshed += Kaiju_Refreshed;
		KaijuGarrison.StandardUnitCollectionChange += Garrison_Refreshed;
		if (Kaiju.Empire != null)
		{
			Kaiju.Empire.Refreshed += Simulation_Refreshed;
		}
		Unit unit = KaijuGarrison.Units.Where((Unit candidate) => candidate.UnitDesign.Tags.Contains(global::Kaiju.MonsterUnitTag)).First();
		if (unit != null)
		{
			KaijuGuiUnit = new GuiUnit(unit, null);
		}
		selectionClient = client;
		if (GarrisonShortcutButton != null)
		{
			// The shortcut button's activation is sent to this line's own object rather than to
			// the client.
			GarrisonShortcutButton.OnActivateObject = base.gameObject;
		}
		IGameService service = Services.GetService<IGameService>();
		PlayerController = service.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController;
		WorldPositionningService = service.Game.Services.GetService<IWorldPositionningService>();
		updateResourceDelegate = UpdateResource;
	}

	public void Unbind()
	{
		PlayerController = null;
		WorldPositionningService = null;
		if (Kaiju != null)
		{
			updateResourceDelegate = null;
			if (Kaiju.Empire != null)
			{
				Kaiju.Empire.Refreshed -= Simulation_Refreshed;
			}
			KaijuGarrison.StandardUnitCollectionChange -= Garrison_Refreshed;
			Kaiju.Refreshed -= Kaiju_Refreshed;
			Kaiju = null;
			KaijuGarrison = null;
		}
		KaijuGuiUnit = null;
		selectionClient = null;
		if (GarrisonShortcutButton != null)
		{
			GarrisonShortcutButton.OnActivateObject = null;
		}
		// Resource rows are destroyed, so a later bind starts with an empty table that
		// RefreshResources refills.
		ResourcesTable.DestroyAllChildren();
		GuiSimulation.Instance.Clear();
	}

	/// <summary>
	/// Both this method and DisableIfNoSlotLeft write the same Enable flag, so whichever runs last
	/// decides whether the line is enabled.
	/// </summary>
	public void DisableIfGarrisonIsInEncounter()
	{
		if (KaijuGarrison.IsInEncounter)
		{
			AgeTransform.Enable = false;
			AgeTooltip ageTooltip = AgeTransform.AgeTooltip;
			if (ageTooltip != null)
			{
				ageTooltip.Content = AgeLocalizer.Instance.LocalizeString("%KaijuLockedInBattleDescription");
			}
		}
		else
		{
			AgeTransform.Enable = true;
			AgeTooltip ageTooltip2 = AgeTransform.AgeTooltip;
			if (ageTooltip2 != null)
			{
				ageTooltip2.Content = null;
			}
		}
	}

	public void DisableIfNoSlotLeft()
	{
		// Example: 4 of 4 slots used disables the line, tints the count red and sets the
		// full-village text on the shortcut button's tooltip. 3 of 4 re-enables the line in white
		// and clears that tooltip.
		if (KaijuGarrison.CurrentUnitSlot >= KaijuGarrison.MaximumUnitSlot)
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
			AgeTransform.Enable = true;
			GarrisonSize.TintColor = Color.white;
			AgeTooltip ageTooltip2 = GarrisonShortcutButton.AgeTransform.AgeTooltip;
			if (ageTooltip2 != null)
			{
				ageTooltip2.Content = null;
			}
		}
	}

	/// <summary>
	/// Redraws immediately, unlike the flag-driven city line. It does nothing while no kaiju is
	/// bound or the kaiju has no region.
	/// </summary>
	public void RefreshContent()
	{
		if (Kaiju != null && Kaiju.Region != null)
		{
			IGuiService service = Services.GetService<IGuiService>();
			IGuiPanelHelper guiPanelHelper = service.GuiPanelHelper;
			Diagnostics.Assert(guiPanelHelper != null, "Unable to access GuiPanelHelper");
			RegionTitle.Text = Kaiju.Region.LocalizedName;
			KaijuNameTitle.Text = KaijuName;
			UnlocksTitle.Text = AgeLocalizer.Instance.LocalizeString("%KaijuUnlockScreenTitle");
			// Rendered as current/maximum, for example 3/5.
			GarrisonSize.Text = GuiFormater.FormatGui(KaijuGarrison.CurrentUnitSlot) + "/" + GuiFormater.FormatGui(KaijuGarrison.MaximumUnitSlot);
			RefreshResources();
		}
	}

	protected virtual void OnDestroy()
	{
		Unbind();
	}

	private void Kaiju_Refreshed(object sender)
	{
		RefreshContent();
	}

	private void Garrison_Refreshed(object sender, CollectionChangeEventArgs e)
	{
		RefreshContent();
	}

	private void RefreshResources()
	{
		List<PointOfInterest> visibleResources = GetVisibleResources();
		// Rows are reserved up to the visible count, filled through the cached delegate, then
		// sorted and laid out.
		if (visibleResources.Count > 0)
		{
			ResourcesTable.ReserveChildren(visibleResources.Count, ResourceLeechPrefab, "Resource");
			ResourcesTable.RefreshChildrenIList(visibleResources, updateResourceDelegate, false, false);
			ResourcesTable.Sort();
			ResourcesTable.ArrangeChildren();
			ResourcesTable.ApplyDirtyStructure();
			return;
		}
		// With nothing visible, existing rows are hidden by setting their alpha to 0 rather than
		// being destroyed.
		for (int i = 0; i < ResourcesTable.GetChildren().Count; i++)
		{
			ResourcesTable.GetChildren()[i].Alpha = 0f;
		}
	}

	private List<PointOfInterest> GetVisibleResources()
	{
		List<PointOfInterest> list = new List<PointOfInterest>();
		// The technology check uses the science department of the kaiju's owner, not that of the
		// active player.
		DepartmentOfScience agency = Kaiju.Empire.GetAgency<DepartmentOfScience>();
		ReadOnlyCollection<PointOfInterest> readOnlyCollection = GuiSimulation.Instance.FilterRegionResources(Kaiju.Region);
		for (int i = 0; i < readOnlyCollection.Count; i++)
		{
			string value = string.Empty;
			// A resource with no VisibilityTechnology entry is never listed. One whose technology
			// is researched is kept, and one whose technology is not yet researched is dropped.
			if (readOnlyCollection[i].PointOfInterestDefinition.TryGetValue("VisibilityTechnology", out value) && agency.GetTechnologyState(value) == DepartmentOfScience.ConstructibleElement.State.Researched)
			{
				list.Add(readOnlyCollection[i]);
			}
		}
		return list;
	}

	private void OnDoubleClickLineCB(GameObject obj)
	{
		// Each click callback stores the garrison in the shared CurrentKaiju before messaging, so
		// the client's handler can read which kaiju was chosen.
		CurrentKaiju = KaijuGarrison;
		SelectionToggle.State = true;
		if (selectionClient != null)
		{
			selectionClient.SendMessage("OnDoubleClickKaijuLine");
		}
	}

	private void OnSwitchLine(GameObject obj)
	{
		CurrentKaiju = KaijuGarrison;
		SelectionToggle.State = true;
		if (selectionClient != null)
		{
			selectionClient.SendMessage("OnSelectKaiju");
		}
	}

	private void OnGarrisonShortcutCB(GameObject obj)
	{
		CurrentKaiju = KaijuGarrison;
		SelectionToggle.State = true;
		if (selectionClient != null)
		{
			selectionClient.SendMessage("OnKaijuGarrisonShortcut");
		}
	}

	private void OnKaijuUnlockCB(GameObject obj)
	{
		CurrentKaiju = KaijuGarrison;
		SelectionToggle.State = true;
		if (selectionClient != null)
		{
			selectionClient.SendMessage("OnKaijuUnlocksClick");
		}
	}

	private void Simulation_Refreshed(object sender)
	{
		RefreshContent();
	}

	private void UpdateResource(AgeTransform tableitem, PointOfInterest resourcePoint, int index)
	{
		// Rows without a ResourceOccurence component are left untouched.
		ResourceOccurence component = ((UnityEngine.Component)tableitem).GetComponent<ResourceOccurence>();
		if (component != null)
		{
			component.RefreshContent(resourcePoint, true, Kaiju.Empire, null);
			// The row's tooltip is anchored to the whole resource table.
			component.AgeTransform.AgeTooltip.Anchor = ResourcesTable;
		}
	}
}
