/*
 * Lists one empire's infected cities as sortable lines with radio-style selection. Bind hooks the
 * empire's Refreshed event and the city collection changes of its DepartmentOfTheInterior, and
 * Unbind releases both. RefreshContent reads InfectedCities from that department and fills the
 * table with one InfectedCityLine per city through refreshCityLineDelegate, which OnLoadGame
 * creates. It then sorts the lines and turns on only the current city's toggle. OnShow takes an
 * optional current city and selection client, and OnLoad fills the static type and colour lists
 * shared by all lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Cyrotor;
using UnityEngine;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;

public class InfectedCitiesListPanel : GuiPanel
{
	public const string LastSortString = "ZZZZZZZ";

	public AgeTransform Background;

	public AgeTransform TitleGroup;

	public Transform InfectedCityLinePrefab;

	public Transform ResourceLeechPrefab;

	public AgeTransform InfectedCitiesTable;

	public SortButtonsContainer SortsContainer;

	/// <summary>
	/// Optional second OnShow parameter, passed to each line's Bind.
	/// </summary>
	private GameObject selectionClient;

	private bool readOnly;

	/// <summary>
	/// Created in OnLoadGame and cleared in OnUnloadGame; RefreshContent hands it to the table for
	/// each city.
	/// </summary>
	private AgeTransform.RefreshTableItem<City> refreshCityLineDelegate;

	private DepartmentOfTheInterior departmentOfTheInterior;

	public delegate int CompareLine(InfectedCityLine l, InfectedCityLine r);

	public Empire Empire { get; private set; }

	public ReadOnlyCollection<City> InfectedCities { get; set; }

	public bool ReadOnly
	{
		get
		{
			return this.readOnly;
		}
		set
		{
			this.readOnly = value;
			// A change refreshes the panel at once when visible.
			if (base.IsVisible)
			{
				this.RefreshContent();
			}
		}
	}

	public GameObject RefreshClient { get; set; }

	/// <summary>
	/// The empire's Refreshed event and its interior department's collection changes both lead to a
	/// refresh; Unbind removes both handlers.
	/// </summary>
	public void Bind(Empire empire, GameObject refreshClient)
	{
		this.Empire = empire;
		this.RefreshClient = refreshClient;
		this.Empire.Refreshed += this.Simulation_Refreshed;
		this.departmentOfTheInterior = this.Empire.GetAgency<DepartmentOfTheInterior>();
		this.departmentOfTheInterior.CitiesCollectionChanged += this.OnCityCollectionChanged;
	}

	public void EnforceRadio()
	{
		for (int i = 0; i < this.InfectedCitiesTable.GetChildren().Count; i++)
		{
			InfectedCityLine component = this.InfectedCitiesTable.GetChildren()[i].GetComponent<InfectedCityLine>();
			// Only the line whose city equals the shared CurrentCity is on, so at most one per
			// matching city.
			component.SelectionToggle.State = (component.InfectedCity == InfectedCityLine.CurrentCity);
		}
	}

	public void Unbind()
	{
		if (this.Empire != null)
		{
			this.Empire.Refreshed -= this.Simulation_Refreshed;
			this.Empire = null;
		}
		if (this.departmentOfTheInterior != null)
		{
			this.departmentOfTheInterior.CitiesCollectionChanged -= this.OnCityCollectionChanged;
			this.departmentOfTheInterior = null;
		}
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		// Does nothing until Bind has set an empire.
		if (this.Empire != null)
		{
			this.InfectedCities = this.departmentOfTheInterior.InfectedCities;
			this.InfectedCitiesTable.Height = 0f;
			// One line per city is reserved before each is filled through the delegate.
			this.InfectedCitiesTable.ReserveChildren(this.InfectedCities.Count, this.InfectedCityLinePrefab, "InfectedCityLine");
			this.InfectedCitiesTable.RefreshChildrenIList(this.InfectedCities, this.refreshCityLineDelegate, true, false);
			this.InfectedCitiesTable.ArrangeChildren();
			SortedLinesTable component = this.InfectedCitiesTable.GetComponent<SortedLinesTable>();
			if (component != null)
			{
				component.SortLines();
			}
			// Selection is reapplied after sorting, once every line is bound.
			this.EnforceRadio();
		}
	}

	protected override IEnumerator OnHide(bool instant)
	{
		// Each line loses its toggle and city binding, and the shared selection is cleared, before
		// the base hide runs.
		List<InfectedCityLine> cityLines = this.InfectedCitiesTable.GetChildren<InfectedCityLine>(true);
		for (int i = 0; i < cityLines.Count; i++)
		{
			cityLines[i].SelectionToggle.State = false;
			cityLines[i].Unbind();
		}
		InfectedCityLine.CurrentCity = null;
		this.InfectedCities = null;
		this.SortsContainer.UnsetContent();
		yield return base.OnHide(instant);
		yield break;
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		// These statics are shared by every InfectedCityLine.
		InfectedCityLine.ResourceLeechPrefab = this.ResourceLeechPrefab;
		// Each type gets the colour of its element, white when it has no coloured element, so
		// FidsColors lines up with FidsTypes.
		InfectedCityLine.FidsTypes = new List<string>();
		InfectedCityLine.FidsTypes.Add(SimulationProperties.DistrictFood);
		InfectedCityLine.FidsTypes.Add(SimulationProperties.DistrictIndustry);
		InfectedCityLine.FidsTypes.Add(SimulationProperties.DistrictScience);
		InfectedCityLine.FidsTypes.Add(SimulationProperties.DistrictDust);
		InfectedCityLine.FidsTypes.Add(SimulationProperties.DistrictCityPoint);
		InfectedCityLine.FidsColors = new List<Color>();
		int i = 0;
		while (i < InfectedCityLine.FidsTypes.Count)
		{
			GuiElement guiElement;
			base.GuiService.GuiPanelHelper.TryGetGuiElement(InfectedCityLine.FidsTypes[i], out guiElement);
			ExtendedGuiElement extendedGuiElement = guiElement as ExtendedGuiElement;
			InfectedCityLine.FidsColors.Add((extendedGuiElement != null) ? extendedGuiElement.Color : Color.white);
			i++;
		}
		yield break;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.refreshCityLineDelegate = new AgeTransform.RefreshTableItem<City>(this.RefreshInfectedCityLine);
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		// Selection resets on each show. Parameter 0 is the current city and parameter 1 the
		// selection client, both optional; values of another type become null.
		InfectedCityLine.CurrentCity = null;
		this.selectionClient = null;
		if (parameters.Length > 0)
		{
			InfectedCityLine.CurrentCity = (parameters[0] as City);
			if (parameters.Length > 1)
			{
				this.selectionClient = (parameters[1] as GameObject);
			}
		}
		this.SortsContainer.SetContent(this.InfectedCityLinePrefab, "InfectedCityLine", null);
		yield break;
	}

	protected override void OnUnloadGame(IGame game)
	{
		// Lines are destroyed with the game, since they hold bindings to its cities.
		this.InfectedCitiesTable.DestroyAllChildren();
		this.refreshCityLineDelegate = null;
		base.OnUnloadGame(game);
	}

	private void Simulation_Refreshed(object sender)
	{
		if (base.IsVisible)
		{
			this.RefreshContent();
		}
	}

	private void RefreshInfectedCityLine(AgeTransform tableitem, City city, int index)
	{
		// Each line is bound to its city and the selection client, refreshed, and enabled.
		tableitem.StartNewMesh = true;
		InfectedCityLine component = tableitem.GetComponent<InfectedCityLine>();
		component.Bind(city, this.selectionClient);
		component.RefreshContent();
		component.AgeTransform.Enable = true;
	}

	private void OnCityCollectionChanged(object sender, CollectionChangeEventArgs e)
	{
		// Hidden panels ignore the change. Visible ones clear the selection, rebuild, and notify
		// RefreshClient by SendMessage.
		if (base.IsVisible)
		{
			InfectedCityLine.CurrentCity = null;
			this.RefreshContent();
			this.RefreshClient.SendMessage("OnCitiesCollectionChanged");
		}
	}
}
