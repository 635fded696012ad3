using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cyrotor;

/// <summary>
/// What the GUI keeps of the simulation while a game is shown: the resource deposits of each
/// region, found once (Clear forgets them), and the totals of a city's outputs.
/// </summary>
public class GuiSimulation
{
	private static readonly GuiSimulation instance = new GuiSimulation();

	private readonly Dictionary<Region, ReadOnlyCollection<PointOfInterest>> regionResources = new Dictionary<Region, ReadOnlyCollection<PointOfInterest>>();

	public static GuiSimulation Instance
	{
		get
		{
			return GuiSimulation.instance;
		}
	}

	/// <summary>
	/// Gets the properties of the totals of a city's outputs: food, industry, science, dust and
	/// city points.
	/// </summary>
	public StaticString[] FIMSTooltipTotal
	{
		get
		{
			return new StaticString[] { "NetCityFood", "NetCityProduction", "NetCityResearch", "NetCityMoney", "NetCityEmpirePoint" };
		}
	}

	public void Clear()
	{
		this.regionResources.Clear();
	}

	public ReadOnlyCollection<PointOfInterest> FilterRegionResources(Region region)
	{
		ReadOnlyCollection<PointOfInterest> resources;
		if (!this.regionResources.TryGetValue(region, out resources))
		{
			resources = (region.PointOfInterests ?? new PointOfInterest[0]).Where((PointOfInterest pointOfInterest) => pointOfInterest.IsResourceDeposit()).ToList().AsReadOnly();
			this.regionResources.Add(region, resources);
		}
		return resources;
	}
}
