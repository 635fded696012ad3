using System.Collections.Generic;
using System.Linq;
using Cyrotor;

/// <summary>
/// A city: its garrison's units, its districts, its militia and camp, and who holds how much of
/// its ownership. It is a child of its empire in the simulation.
/// </summary>
public class City : Garrison, IGameEntityWithWorldPosition, IGameEntityWithEmpire
{
	public static readonly StaticString TagCityStatusRazed = new StaticString("CityStatusRazed");

	public static readonly StaticString TagCityStatusIntegrated = new StaticString("CityStatusIntegrated");

	public static readonly StaticString MimicsCity = new StaticString("MimicsCity");

	private readonly GameEntityGUID guid;

	public City(GameEntityGUID guid, int empireCount) : base("City#" + guid)
	{
		this.guid = guid;
		this.Districts = new List<District>();
		this.Ownership = new float[empireCount];
		this.CadastralMap = new CadastralMap();
		this.LastNonInfectedOwnerIndex = -1;
	}

	public override GameEntityGUID GUID
	{
		get
		{
			return this.guid;
		}
	}

	public Region Region { get; set; }

	public WorldPosition WorldPosition { get; set; }

	public List<District> Districts { get; private set; }

	public Militia Militia { get; set; }

	public Camp Camp { get; set; }

	public CadastralMap CadastralMap { get; private set; }

	/// <summary>
	/// Gets each empire's share of the city's ownership, by empire index, from 0 to 1.
	/// </summary>
	public float[] Ownership { get; private set; }

	public Empire BesiegingEmpire { get; set; }

	public int BesiegingEmpireIndex
	{
		get
		{
			return (this.BesiegingEmpire == null) ? -1 : this.BesiegingEmpire.Index;
		}
	}

	public bool IsUnderEarthquake
	{
		get
		{
			District districtCenter = this.GetDistrictCenter();
			return districtCenter != null && districtCenter.EmpireEarthquakeBits != 0;
		}
	}

	public bool IsInfected { get; set; }

	public bool IsIntegrated
	{
		get
		{
			return base.SimulationObject.Tags.Contains(City.TagCityStatusIntegrated);
		}
	}

	public int LastNonInfectedOwnerIndex { get; set; }

	public int TurnWhenToProceedWithRazing { get; set; }

	public bool ShouldRazeRegionBuildingWithSelf { get; set; }

	public bool ShouldInjureSpyOnRaze { get; set; }

	public District GetDistrictCenter()
	{
		return this.Districts.FirstOrDefault((District district) => district.Type == DistrictType.Center);
	}
}
