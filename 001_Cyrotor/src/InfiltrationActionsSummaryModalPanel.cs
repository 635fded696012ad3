/*
 * Lists the cities of the other major empires that the observer empire can see, one table row per
 * city, sortable by column and filterable by empire. OnLoad hooks up the visibility service, the
 * column headers and the row comparer. OnLoadGame sets the default sort and the row delegate.
 * OnShow binds to the player's empire, subscribing to each foreign major empire's city-collection
 * and refresh events, then calls RefreshContent. RefreshContent rebuilds the rows, re-sorts them
 * and keeps at most one row selected through the static
 * InfiltrationActionsSummaryLine.CurrentCity. OnHide calls Unbind, which removes the subscriptions
 * and clears that selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using UnityEngine;

/// <summary>
/// Implements IComparer&lt;AgeTransform&gt; so the table can use this panel as its ChildrenComparer
/// when its rows are sorted.
/// </summary>
public class InfiltrationActionsSummaryModalPanel : GuiPlayerControllerModalPanel, IComparer<AgeTransform>
{
	public delegate int CompareLine(InfiltrationActionsSummaryLine l, InfiltrationActionsSummaryLine r);

	/// <summary>
	/// Placeholder for rows whose column shows no text, so they group together when sorting by
	/// that column.
	/// </summary>
	public const string LastSortString = "ZZZZZZZ";

	/// <summary>
	/// Row prefab that ReserveChildren instantiates for each filtered city.
	/// </summary>
	public Transform InfiltrationActionsSummaryLinePrefab;

	public AgeTransform InfiltratedCitiesTable;

	public AgeTransform CloseButton;

	public AgeControlButton SpyHeader;

	public AgeControlButton OwnerHeader;

	public AgeControlButton CityHeader;

	public AgeControlButton AntiSpyLevelHeader;

	public AgeControlButton EffectNameHeader;

	public AgeControlButton EffectDescriptionHeader;

	public AgeControlButton DurationHeader;

	/// <summary>
	/// Header whose column was sorted last; RefreshContent sorts by it again, and clicking it a
	/// second time flips the direction.
	/// </summary>
	private GameObject lastSortingHeader;

	/// <summary>
	/// Its meaning depends on the key type (see Compare): when true, text sorts A to Z and anti-spy
	/// values sort high to low.
	/// </summary>
	private bool descendingSorting = true;

	private AgeTransform.RefreshTableItem<City> refreshCityLineDelegate;

	private IVisibilityService visibilityService;

	/// <summary>
	/// Filled by Bind and emptied by Unbind; RefreshContent does nothing useful while it is empty.
	/// </summary>
	private List<Empire> foreignMajorEmpires = new List<Empire>();

	/// <summary>
	/// Indexes of the empires whose cities pass the filter; always a subset of foreignMajorEmpires'
	/// indexes.
	/// </summary>
	private List<int> empireIndexesToShow = new List<int>();

	public List<City> FilteredCities { get; set; }

	public override void Bind(Empire observerEmpire)
	{
		base.Bind(observerEmpire);
		// The foreign major empires are all shown until a filter is chosen.
		foreignMajorEmpires.AddRange(((global::Game)base.Game).Empires.OfType<MajorEmpire>().Where((MajorEmpire empire) => empire != observerEmpire).Cast<Empire>());
		empireIndexesToShow.Clear();
		empireIndexesToShow.AddRange(foreignMajorEmpires.Select((Empire empire) => empire.Index));
		for (int i = 0; i < foreignMajorEmpires.Count; i++)
		{
			DepartmentOfTheInterior departmentOfTheInterior = foreignMajorEmpires[i].GetAgency<DepartmentOfTheInterior>();
			departmentOfTheInterior.CitiesCollectionChanged += InfiltratedCities_CitiesCollectionChanged;
			foreignMajorEmpires[i].Refreshed += Simulation_Refreshed;
		}
	}

	/// <summary>
	/// Rows with no InfiltrationActionsSummaryLine, or hidden or fully transparent, sort before shown rows; two
	/// such rows tie. When descendingSorting is true, text is ordered ascending and other values
	/// are reversed. For example, populations 3 and 5 give -1 * (-1) = 1, so 5 comes first.
	/// </summary>
	public int Compare(AgeTransform x, AgeTransform y)
	{
		InfiltrationActionsSummaryLine xLine = x.GetComponent<InfiltrationActionsSummaryLine>();
		InfiltrationActionsSummaryLine yLine = y.GetComponent<InfiltrationActionsSummaryLine>();
		// Both rows tie when neither has a line component, or when both are hidden or transparent.
		if ((xLine == null && yLine == null) || ((!x.Visible || !(x.Alpha > 0f)) && (!y.Visible || !(y.Alpha > 0f))))
		{
			return 0;
		}
		if (xLine == null || !x.Visible || !(x.Alpha > 0f))
		{
			return -1;
		}
		if (yLine == null || !y.Visible || !(y.Alpha > 0f))
		{
			return 1;
		}
		int orderSign = 1;
		// Only the anti-spy column stores a non-string key, so only that column gets the reversed
		// sign.
		if (!(xLine.Comparable is string))
		{
			orderSign = -1;
		}
		if (descendingSorting)
		{
			return orderSign * xLine.Comparable.CompareTo(yLine.Comparable);
		}
		// With the flag false both cases invert: "Bob" against "Ann" gives 1 * -1 * 1 = -1, so Bob
		// sorts first.
		return orderSign * -1 * xLine.Comparable.CompareTo(yLine.Comparable);
	}

	/// <summary>
	/// Checks each row's toggle only if its City equals the shared CurrentCity, so at most one city
	/// appears selected.
	/// </summary>
	public void EnforceRadio()
	{
		bool anySelected = false;
		for (int i = 0; i < InfiltratedCitiesTable.GetChildren().Count; i++)
		{
			AgeTransform ageTransform = InfiltratedCitiesTable.GetChildren()[i];
			InfiltrationActionsSummaryLine component = ageTransform.GetComponent<InfiltrationActionsSummaryLine>();
			component.SelectionToggle.State = component.City == InfiltrationActionsSummaryLine.CurrentCity;
			if (component.SelectionToggle.State)
			{
				anySelected = true;
			}
		}
		// If the selected city is no longer in the table, for example after filtering, the shared
		// selection is cleared.
		if (!anySelected)
		{
			InfiltrationActionsSummaryLine.CurrentCity = null;
		}
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		// The list is created with the field, so this only returns early if it was set to null
		// somewhere else.
		if (foreignMajorEmpires == null)
		{
			return;
		}
		if (FilteredCities == null)
		{
			FilteredCities = new List<City>();
		}
		else
		{
			FilteredCities.Clear();
		}
		for (int i = 0; i < foreignMajorEmpires.Count; i++)
		{
			if (!empireIndexesToShow.Contains(foreignMajorEmpires[i].Index))
			{
				continue;
			}
			DepartmentOfTheInterior departmentOfTheInterior = foreignMajorEmpires[i].GetAgency<DepartmentOfTheInterior>();
			// A city is included as soon as any one of its districts is visible to the observer's
			// empire bits; the break skips the remaining districts.
			for (int j = 0; j < departmentOfTheInterior.Cities.Count; j++)
			{
				City city = departmentOfTheInterior.Cities[j];
				for (int k = 0; k < city.Districts.Count; k++)
				{
					if (visibilityService.IsWorldPositionVisible(city.Districts[k].WorldPosition, base.PlayerController.Empire.Bits))
					{
						// Guards against adding a city twice if it is met again.
						if (!FilteredCities.Contains(city))
						{
							FilteredCities.Add(city);
						}
						break;
					}
				}
			}
		}
		InfiltratedCitiesTable.Height = 0f;
		// Sizes the row pool to the city count before each row is filled by RefreshCityLine
		// through the delegate set in OnLoadGame.
		InfiltratedCitiesTable.ReserveChildren(FilteredCities.Count, InfiltrationActionsSummaryLinePrefab, "InfiltrationActionsSummaryLine");
		InfiltratedCitiesTable.RefreshChildrenIList(FilteredCities, refreshCityLineDelegate, true, false);
		// New rows have no sort key yet, so the last column is applied again before the selection
		// is checked.
		SortTableBy(lastSortingHeader);
		EnforceRadio();
	}

	public override void Unbind()
	{
		// The true argument is passed to GetChildren so that every row in the table is returned,
		// including hidden ones.
		List<InfiltrationActionsSummaryLine> children = InfiltratedCitiesTable.GetChildren<InfiltrationActionsSummaryLine>(true);
		for (int i = 0; i < children.Count; i++)
		{
			children[i].SelectionToggle.State = false;
			children[i].Unbind();
		}
		InfiltrationActionsSummaryLine.CurrentCity = null;
		if (FilteredCities != null)
		{
			FilteredCities.Clear();
			// Set to null rather than only cleared; RefreshContent creates a new list when it runs
			// again.
			FilteredCities = null;
		}
		if (foreignMajorEmpires != null)
		{
			for (int j = 0; j < foreignMajorEmpires.Count; j++)
			{
				DepartmentOfTheInterior departmentOfTheInterior = foreignMajorEmpires[j].GetAgency<DepartmentOfTheInterior>();
				departmentOfTheInterior.CitiesCollectionChanged -= InfiltratedCities_CitiesCollectionChanged;
				foreignMajorEmpires[j].Refreshed -= Simulation_Refreshed;
			}
			foreignMajorEmpires.Clear();
		}
		base.Unbind();
	}

	protected override IEnumerator OnHide(bool instant)
	{
		// Unbinds before the base hide, so no city or simulation event reaches a hidden panel.
		Unbind();
		yield return base.OnHide(instant);
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		IGameService gameService = Services.GetService<IGameService>();
		visibilityService = gameService.Game.Services.GetService<IVisibilityService>();
		visibilityService.VisibilityRefreshed += VisibilityService_VisibilityRefreshed;
		// Each header calls ChangeSortMethod by name on this panel's GameObject and passes itself
		// as the sender.
		SpyHeader.OnActivateMethod = "ChangeSortMethod";
		SpyHeader.OnActivateObject = base.gameObject;
		OwnerHeader.OnActivateMethod = "ChangeSortMethod";
		OwnerHeader.OnActivateObject = base.gameObject;
		AntiSpyLevelHeader.OnActivateMethod = "ChangeSortMethod";
		AntiSpyLevelHeader.OnActivateObject = base.gameObject;
		CityHeader.OnActivateMethod = "ChangeSortMethod";
		CityHeader.OnActivateObject = base.gameObject;
		EffectNameHeader.OnActivateMethod = "ChangeSortMethod";
		EffectNameHeader.OnActivateObject = base.gameObject;
		EffectDescriptionHeader.OnActivateMethod = "ChangeSortMethod";
		EffectDescriptionHeader.OnActivateObject = base.gameObject;
		DurationHeader.OnActivateMethod = "ChangeSortMethod";
		DurationHeader.OnActivateObject = base.gameObject;
		InfiltratedCitiesTable.ChildrenComparer = this;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		lastSortingHeader = CityHeader.gameObject;
		// Default sort: city name, A to Z.
		descendingSorting = true;
		refreshCityLineDelegate = RefreshCityLine;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		Empire observerEmpire = base.PlayerController.Empire as Empire;
		Bind(observerEmpire);
		// Cleared after Bind so the EnforceRadio call inside RefreshContent starts with no row
		// selected.
		InfiltrationActionsSummaryLine.CurrentCity = null;
		RefreshContent();
	}

	protected override void OnUnload()
	{
		base.OnUnload();
	}

	protected override void OnUnloadGame(IGame game)
	{
		Hide(true);
		// Removes all rows created for the game being unloaded and drops the row delegate.
		InfiltratedCitiesTable.DestroyAllChildren();
		refreshCityLineDelegate = null;
		base.OnUnloadGame(game);
	}

	private void ChangeSortMethod(GameObject sender)
	{
		// Clicking the same header twice flips the direction; a new header always starts with the
		// flag set to true.
		if (lastSortingHeader == sender)
		{
			descendingSorting = !descendingSorting;
		}
		else
		{
			descendingSorting = true;
			lastSortingHeader = sender;
		}
		SortTableBy(sender);
	}

	private void InfiltratedCities_CitiesCollectionChanged(object sender, CollectionChangeEventArgs e)
	{
		RefreshContent();
	}

	private void OnCloseCB(GameObject obj)
	{
		HandleCancelRequest();
	}

	private void OnSelectCity()
	{
		EnforceRadio();
	}

	private void OnDoubleClickCityLine()
	{
		EnforceRadio();
	}

	private void OnToggleEmpireFilter(EmpireFilterToggle empireFilterToggle)
	{
		// A null toggle changes nothing; a toggle with no Empire means every foreign major empire.
		if (empireFilterToggle == null)
		{
			return;
		}
		empireIndexesToShow.Clear();
		if (empireFilterToggle.Empire != null)
		{
			empireIndexesToShow.Add(empireFilterToggle.Empire.Index);
		}
		else
		{
			foreach (Empire foreignMajorEmpire in foreignMajorEmpires)
			{
				empireIndexesToShow.Add(foreignMajorEmpire.Index);
			}
		}
		RefreshContent();
	}

	private void Simulation_Refreshed(object sender)
	{
		RefreshContent();
	}

	private void SortTableBy(GameObject sender)
	{
		// Each line's Comparable is set from the chosen column before Sort(): the text the column
		// shows (LastSortString when it shows none), or the city's anti-spy value. A sender that
		// matches no header leaves the old values in place.
		List<InfiltrationActionsSummaryLine> children = InfiltratedCitiesTable.GetChildren<InfiltrationActionsSummaryLine>(true);
		if (sender == SpyHeader.gameObject)
		{
			for (int h = 0; h < children.Count; h++)
			{
				children[h].Comparable = SortString(children[h].SpyCard.HeroName);
			}
		}
		else if (sender == CityHeader.gameObject)
		{
			for (int i = 0; i < children.Count; i++)
			{
				children[i].Comparable = SortString(children[i].CityNameLabel);
			}
		}
		else if (sender == OwnerHeader.gameObject)
		{
			for (int j = 0; j < children.Count; j++)
			{
				children[j].Comparable = SortString(children[j].OwnerLabel);
			}
		}
		else if (sender == AntiSpyLevelHeader.gameObject)
		{
			for (int k = 0; k < children.Count; k++)
			{
				// The only numeric key, so Compare orders it opposite to the text columns.
				children[k].Comparable = DepartmentOfIntelligence.GetCityAntiSpyValue(children[k].City);
			}
		}
		else if (sender == EffectNameHeader.gameObject)
		{
			for (int l = 0; l < children.Count; l++)
			{
				children[l].Comparable = SortString(children[l].EffectNameLabel);
			}
		}
		else if (sender == EffectDescriptionHeader.gameObject)
		{
			for (int m = 0; m < children.Count; m++)
			{
				children[m].Comparable = SortString(children[m].EffectDescriptionLabel);
			}
		}
		else if (sender == DurationHeader.gameObject)
		{
			for (int n = 0; n < children.Count; n++)
			{
				children[n].Comparable = SortString(children[n].DurationLabel);
			}
		}
		// Sorting only reorders the children; ArrangeChildren and ApplyDirtyStructure then move
		// the rows on screen.
		InfiltratedCitiesTable.Sort();
		InfiltratedCitiesTable.ArrangeChildren();
		InfiltratedCitiesTable.ApplyDirtyStructure();
	}

	private static string SortString(AgePrimitiveLabel label)
	{
		// Null or empty text becomes LastSortString, so such rows group together after named rows
		// when sorting A to Z.
		return string.IsNullOrEmpty(label.Text) ? LastSortString : label.Text;
	}

	private void RefreshCityLine(AgeTransform tableitem, City city, int index)
	{
		tableitem.StartNewMesh = true;
		InfiltrationActionsSummaryLine component = tableitem.GetComponent<InfiltrationActionsSummaryLine>();
		// Binds the row to its city, the observing Empire and this panel's GameObject, then fills
		// it and enables it.
		component.Bind(city, Empire, base.gameObject);
		component.RefreshContent();
		component.AgeTransform.Enable = true;
	}

	private void VisibilityService_VisibilityRefreshed(object sender, VisibilityRefreshedEventArgs args)
	{
		// Visibility refreshes for other empires are ignored, since only the observer's view
		// decides which cities are listed.
		if (args.Empire == Empire)
		{
			RefreshContent();
		}
	}
}
