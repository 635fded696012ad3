using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Game;
using UnityEngine;

/// <summary>
/// Lists the cities of the other major empires that the player sees, a line each. Shown with a
/// client and a hero, the city the player picks goes to the client ("OnForeignCitySelected");
/// shown with neither, the panel only shows them.
/// </summary>
public class ForeignCitiesModalPanel : GuiPlayerControllerModalPanel
{
	public AgeTransform CitiesTable;

	public Transform InfiltrationActionsSummaryLinePrefab;

	private readonly List<City> cities = new List<City>();

	private GameObject client;

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.client = (parameters.Length > 0) ? (parameters[0] as GameObject) : null;
		Empire empire = base.PlayerController.Empire;
		IVisibilityService visibilityService = base.Game.Services.GetService<IVisibilityService>();
		this.cities.Clear();
		foreach (MajorEmpire majorEmpire in ((global::Game)base.Game).Empires.OfType<MajorEmpire>().Where((MajorEmpire other) => other != empire))
		{
			this.cities.AddRange(majorEmpire.GetAgency<DepartmentOfTheInterior>().Cities.Where((City city) => city.Districts.Any((District district) => visibilityService.IsWorldPositionVisible(district.WorldPosition, empire.Bits))));
		}
		InfiltrationActionsSummaryLine.CurrentCity = null;
		this.CitiesTable.ReserveChildren(this.cities.Count, this.InfiltrationActionsSummaryLinePrefab, "City");
		this.CitiesTable.RefreshChildrenIList<City>(this.cities, delegate(AgeTransform tableItem, City city, int index)
		{
			InfiltrationActionsSummaryLine line = tableItem.GetComponent<InfiltrationActionsSummaryLine>();
			line.Bind(city, empire, base.gameObject);
			line.RefreshContent();
		}, true, false);
	}

	/// <summary>
	/// The line that the player switched names the city.
	/// </summary>
	private void OnSelectCity()
	{
		City city = InfiltrationActionsSummaryLine.CurrentCity;
		if (city == null || this.client == null)
		{
			return;
		}
		base.Hide(false);
		this.client.SendMessage("OnForeignCitySelected", city);
	}

	/// <summary>
	/// A double click on a line picks its city too.
	/// </summary>
	private void OnDoubleClickCityLine()
	{
		this.OnSelectCity();
	}
}
