using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Cyrotor;
using Cyrotor.Extensions;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Simulation;
using UnityEngine;

/// <summary>
/// The empire's cities: founding and losing them, and their upkeep from turn to turn
/// (population from growth, ownership and militia, defence, earthquakes).
/// </summary>
public partial class DepartmentOfTheInterior : Agency, Cyrotor.Xml.Serialization.IXmlSerializable
{
	public static readonly StaticString TagConvertedVillageUnit = new StaticString("ConvertedVillageUnit");

	public static readonly StaticString ArmyStatusBesiegerDescriptorName = new StaticString("ArmyStatusBesieger");

	public static readonly StaticString ArmyStatusDefenderDescriptorName = new StaticString("ArmyStatusDefender");

	public static readonly StaticString ArmyStatusEarthquakerDescriptorName = new StaticString("ArmyStatusEarthquaker");

	public static readonly StaticString ArmyStatusSeafaringBesiegerDescriptorName = new StaticString("ArmyStatusSeafaringBesieger");

	/// <summary>
	/// A district levels up once this many of its neighbours are extensions of its level or more.
	/// </summary>
	private const int MinimumNumberOfExtensionNeighbourForLevelUp = 2;

	/// <summary>
	/// The growth that the first population costs; each next one costs that much more.
	/// </summary>
	private const float PopulationGrowthBaseCost = 10f;

	/// <summary>
	/// The share of its militia slots that a city fills, by the owner's share of its ownership.
	/// </summary>
	private static readonly AnimationCurve MilitiaRecoverByOwnershipCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

	private readonly List<City> cities = new List<City>();

	private readonly List<Order> pendingDistrictConstructions = new List<Order>();

	private readonly List<Order> pendingExtensions = new List<Order>();

	private readonly List<SpecializedPopulation> specializedPopulations = new List<SpecializedPopulation>();

	private DepartmentOfIntelligence departmentOfIntelligence;

	private DepartmentOfScience departmentOfScience;

	private Dictionary<StaticString, EventHandler> eventHandlers;

	private CollectionChangeEventHandler eiv;

	public DepartmentOfTheInterior(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
		this.OccupiedFortresses = new List<Fortress>();
		this.TurnWhenMilitiaWasLastUpdated = -1;
	}

	public event CollectionChangeEventHandler CitiesCollectionChanged
	{
		add
		{
			this.eiv = (CollectionChangeEventHandler)Delegate.Combine(this.eiv, value);
		}
		remove
		{
			this.eiv = (CollectionChangeEventHandler)Delegate.Remove(this.eiv, value);
		}
	}

	public ReadOnlyCollection<City> Cities
	{
		get
		{
			return this.cities.AsReadOnly();
		}
	}

	public City MainCity { get; private set; }

	public GameEntityGUID MainCityGUID
	{
		get
		{
			return (this.MainCity == null) ? GameEntityGUID.Zero : this.MainCity.GUID;
		}
	}

	/// <summary>
	/// Gets the empire's overgrown cities.
	/// </summary>
	public ReadOnlyCollection<City> InfectedCities
	{
		get
		{
			return this.cities.Where((City city) => city.IsInfected).ToList().AsReadOnly();
		}
	}

	public List<Fortress> OccupiedFortresses { get; private set; }

	public int TurnWhenMilitiaWasLastUpdated { get; private set; }

	/// <summary>
	/// The growth stock a city needs to reach a population: each population past the first costs
	/// the base cost times its rank, so reaching 3 takes 10 + 20.
	/// </summary>
	public static float ComputeGrowthLimit(SimulationObject context, float population)
	{
		float steps = Mathf.Max(0f, population - 1f);
		return DepartmentOfTheInterior.PopulationGrowthBaseCost * steps * (steps + 1f) / 2f;
	}

	/// <summary>
	/// The armies of every empire whose earthquake shakes the city.
	/// </summary>
	public static Army[] GetCityEarthquakeInstigators(City city)
	{
		IGameService gameService = Services.GetService<IGameService>();
		Game game = (gameService == null) ? null : (gameService.Game as Game);
		if (game == null)
		{
			return new Army[0];
		}
		return game.Empires.Where((Empire empire) => empire.GetAgency<DepartmentOfDefense>() != null).SelectMany((Empire empire) => empire.GetAgency<DepartmentOfDefense>().Armies).Where((Army army) => army.IsEarthquaker && army.EarthquakeCityTarget == city.GUID).ToArray();
	}

	/// <summary>
	/// A tamed kaiju feeds the empire that owns it with its leech resource, a property of the
	/// kaiju that adds up on its owner each turn.
	/// </summary>
	public static void GenerateResourcesLeechingForTamedKaijus(Kaiju kaiju)
	{
		if (kaiju.MajorEmpire == null)
		{
			return;
		}
		float leech = kaiju.GetPropertyValue(SimulationProperties.KaijuLeechPerTurn);
		if (leech > 0f)
		{
			kaiju.MajorEmpire.GetAgency<DepartmentOfTheTreasury>().AddResource(DepartmentOfTheTreasury.Resources.EmpireMoney, leech);
		}
	}

	/// <summary>
	/// Makes a city of this empire: a child of the empire in the simulation, the city of its
	/// region, and an entity of the game.
	/// </summary>
	public void AddCity(City city)
	{
		int index = this.cities.BinarySearch((City match) => match.GUID.CompareTo(city.GUID));
		if (index >= 0)
		{
			return;
		}
		this.cities.Insert(~index, city);
		city.Empire = (Empire)base.Empire;
		city.Militia.Empire = city.Empire;
		city.Region.City = city;
		if (this.MainCity == null)
		{
			this.MainCity = city;
		}
		base.Empire.AddChild(city);
		base.Empire.SetPropertyBaseValue(SimulationProperties.NumberOfCities, base.Empire.GetPropertyBaseValue(SimulationProperties.NumberOfCities) + 1f);
		base.Empire.Refresh(false);
		foreach (District district in city.Districts.Where((District district) => district.Type == DistrictType.Extension))
		{
			this.UpdateDistrictLevel(city, district);
		}
		this.AddDistrictDescriptorExploitableResource(city);
		this.OnCitiesCollectionChanged(city, CollectionChangeAction.Add);
	}

	/// <summary>
	/// Reads the cities: each is registered in the game, with its militia and districts, in its
	/// region.
	/// </summary>
	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		this.TurnWhenMilitiaWasLastUpdated = reader.GetAttribute<int>("TurnWhenMilitiaWasLastUpdated");
		base.ReadXml(reader);
		Game game = (Game)base.GameService.Game;
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement("Cities");
		for (int index = 0; index < count; index++)
		{
			City city = new City(reader.GetAttribute<ulong>("GUID"), game.Empires.Length);
			reader.ReadElementSerializable(ref city);
			city.Region = base.WorldPositionningService.GetRegion(city.WorldPosition);
			foreach (District district in city.Districts)
			{
				base.GameEntityRepositoryService.Register(district);
			}
			base.GameEntityRepositoryService.Register(city);
			base.GameEntityRepositoryService.Register(city.Militia);
			this.AddCity(city);
		}
		reader.ReadEndElement("Cities");
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<int>("TurnWhenMilitiaWasLastUpdated", this.TurnWhenMilitiaWasLastUpdated);
		base.WriteXml(writer);
		writer.WriteStartElement("Cities");
		writer.WriteAttributeString<int>("Count", this.cities.Count);
		foreach (City city in this.cities)
		{
			City value = city;
			writer.WriteElementSerializable(ref value);
		}
		writer.WriteEndElement();
	}

	protected override IEnumerator OnInitialize()
	{
		yield return base.OnInitialize();
		this.departmentOfIntelligence = base.Empire.GetAgency<DepartmentOfIntelligence>();
		this.departmentOfScience = base.Empire.GetAgency<DepartmentOfScience>();
		this.specializedPopulations.Add(new SpecializedPopulation(SimulationProperties.FoodPopulation, SimulationProperties.CityFoodPerPopulation, 0));
		this.specializedPopulations.Add(new SpecializedPopulation(SimulationProperties.IndustryPopulation, SimulationProperties.CityIndustryPerPopulation, 1));
		this.RegisterEventHandlers();
		if (base.EventService != null)
		{
			base.EventService.EventRaise += this.EventService_EventRaise;
		}
		ISeasonService seasonService = base.GameService.Game.Services.GetService<ISeasonService>();
		if (seasonService != null)
		{
			seasonService.SeasonChange += this.OnSeasonChange;
		}
	}

	protected override void OnRelease()
	{
		base.OnRelease();
		if (base.EventService != null)
		{
			base.EventService.EventRaise -= this.EventService_EventRaise;
		}
		ISeasonService seasonService = (base.GameService == null || base.GameService.Game == null) ? null : base.GameService.Game.Services.GetService<ISeasonService>();
		if (seasonService != null)
		{
			seasonService.SeasonChange -= this.OnSeasonChange;
		}
	}

	/// <summary>
	/// On the server, at the start of each turn, the militias are brought to the size that their
	/// city's ownership allows.
	/// </summary>
	private IEnumerator GameServerState_Turn_Begin_UpdateMilitiaUnits(string context, string name)
	{
		return new MilitiaUpdateIterator
		{
			department = this
		};
	}

	/// <summary>
	/// Adds the turn's net growth to the city's growth stock (when the turn ends), then sets the
	/// population that the stock reaches: it grows past each threshold and starves below it, down
	/// to one.
	/// </summary>
	private void ComputeCityPopulation(City city, bool addTurnGrowth)
	{
		float stock = city.GetPropertyBaseValue(SimulationProperties.CityGrowthStock);
		if (addTurnGrowth)
		{
			stock = Mathf.Max(0f, stock + city.GetPropertyValue(SimulationProperties.NetCityGrowth));
			city.SetPropertyBaseValue(SimulationProperties.CityGrowthStock, stock);
		}
		float population = Mathf.Max(1f, city.GetPropertyBaseValue(SimulationProperties.Population));
		while (stock >= this.GetGrowthLimit(population + 1f))
		{
			population += 1f;
		}
		while (population > 1f && stock < this.GetGrowthLimit(population))
		{
			population -= 1f;
		}
		city.SetPropertyBaseValue(SimulationProperties.Population, population);
		city.Refresh(false);
	}

	/// <summary>
	/// Keeps the workers of a city's specialized populations equal to its population: one moves
	/// in or out at a time, where MovePopulation puts it.
	/// </summary>
	private void VerifyOverallPopulation(City city)
	{
		foreach (SpecializedPopulation specializedPopulation in this.specializedPopulations)
		{
			specializedPopulation.Value = city.GetPropertyBaseValue(specializedPopulation.PropertyName);
			specializedPopulation.PerPopulationValue = city.GetPropertyValue(specializedPopulation.PerPopulationNetPropertyName);
		}
		int population = (int)city.GetPropertyBaseValue(SimulationProperties.Population);
		int workers = (int)this.specializedPopulations.Sum((SpecializedPopulation specializedPopulation) => specializedPopulation.Value);
		for (; workers < population; workers++)
		{
			this.MovePopulation(1, float.MaxValue);
		}
		for (; workers > population; workers--)
		{
			this.MovePopulation(-1, float.MaxValue);
		}
		foreach (SpecializedPopulation specializedPopulation in this.specializedPopulations)
		{
			city.SetPropertyBaseValue(specializedPopulation.PropertyName, specializedPopulation.Value);
		}
		city.Refresh(false);
	}

	/// <summary>
	/// The owner's share of a city's ownership grows each turn, the others' shrink, by the city's
	/// ownership recovery.
	/// </summary>
	private void ComputeOwnership(City city)
	{
		float recovery = city.GetPropertyValue(SimulationProperties.OwnershipRecoveryPerTurn);
		for (int index = 0; index < city.Ownership.Length; index++)
		{
			float change = (city.Empire != null && index == city.Empire.Index) ? recovery : -recovery;
			city.Ownership[index] = Mathf.Clamp01(city.Ownership[index] + change);
		}
		city.SetPropertyBaseValue(SimulationProperties.Ownership, (city.Empire == null) ? 0f : city.Ownership[city.Empire.Index]);
	}

	/// <summary>
	/// A city under siege loses defence points each turn; otherwise it recovers them, up to its
	/// maximum.
	/// </summary>
	private void UpdateSiegeAtEndTurn(City city)
	{
		float defense = city.GetPropertyBaseValue(SimulationProperties.CityDefensePoint);
		if (city.BesiegingEmpire != null)
		{
			defense -= city.GetPropertyValue(SimulationProperties.CityDefensePointLossPerTurn);
		}
		else
		{
			defense += city.GetPropertyValue(SimulationProperties.CityDefensePointRecoveryPerTurn);
		}
		city.SetPropertyBaseValue(SimulationProperties.CityDefensePoint, Mathf.Clamp(defense, 0f, city.GetPropertyValue(SimulationProperties.MaximumCityDefensePoint)));
		city.Refresh(false);
	}

	/// <summary>
	/// A city that armies shake with an earthquake loses the defence points of their earthquake
	/// power.
	/// </summary>
	private void GameClient_TurnEnd_UpdateEarthquakeDamage(City city)
	{
		if (!city.IsUnderEarthquake)
		{
			return;
		}
		float damage = DepartmentOfTheInterior.GetCityEarthquakeInstigators(city).Sum((Army army) => army.GetPropertyValue(SimulationProperties.EarthquakePower));
		city.SetPropertyBaseValue(SimulationProperties.CityDefensePoint, Mathf.Max(0f, city.GetPropertyBaseValue(SimulationProperties.CityDefensePoint) - damage));
		city.Refresh(false);
	}

	/// <summary>
	/// A point of interest is visible unless its template names a technology that the empire has
	/// not researched.
	/// </summary>
	private bool IsPointOfInterestVisible(Cyrotor.Unity.Game.Empire empire, PointOfInterest pointOfInterest)
	{
		string technologyName;
		if (!pointOfInterest.PointOfInterestDefinition.TryGetValue("VisibilityTechnology", out technologyName) || string.IsNullOrEmpty(technologyName))
		{
			return true;
		}
		DepartmentOfScience science = empire.GetAgency<DepartmentOfScience>();
		DepartmentOfScience.ConstructibleElement technology;
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(false);
		return science != null && database != null && database.TryGetValue(technologyName, out technology) && science.GetTechnologyState(technology) == DepartmentOfScience.ConstructibleElement.State.Researched;
	}

	/// <summary>
	/// The improvement a point of interest should bear: the last one in the database for its
	/// template whose prerequisites the empire meets, if it is not one already moved away from.
	/// </summary>
	private PointOfInterestImprovementDefinition GetBestImprovementDefinition(Garrison cityOrCamp, PointOfInterest pointOfInterest, PointOfInterestImprovementDefinition currentDefinition, List<StaticString> movedPointOfInterestImprovement)
	{
		IDatabase<DepartmentOfIndustry.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfIndustry.ConstructibleElement>(false);
		if (database == null)
		{
			return currentDefinition;
		}
		PointOfInterestImprovementDefinition best = currentDefinition;
		foreach (PointOfInterestImprovementDefinition definition in database.OfType<PointOfInterestImprovementDefinition>())
		{
			if (definition.PointOfInterestTemplateName == pointOfInterest.PointOfInterestDefinition.PointOfInterestTemplateName && !movedPointOfInterestImprovement.Contains(definition.Name) && DepartmentOfTheTreasury.CheckConstructiblePrerequisites(base.Empire, definition, ConstructionFlags.None))
			{
				best = definition;
			}
		}
		if (best != null && best != currentDefinition)
		{
			movedPointOfInterestImprovement.Add(best.Name);
		}
		return best;
	}

	/// <summary>
	/// Builds an improvement on a point of interest of a city's region: the point takes the
	/// improvement's descriptors, and the empire and city own it.
	/// </summary>
	private void BuildPointOfInterestImprovement(City city, PointOfInterest pointOfInterest, PointOfInterestImprovementDefinition definition)
	{
		if (pointOfInterest.PointOfInterestImprovement != null)
		{
			foreach (SimulationDescriptor descriptor in pointOfInterest.PointOfInterestImprovement.Descriptors)
			{
				pointOfInterest.RemoveDescriptor(descriptor);
			}
		}
		pointOfInterest.PointOfInterestImprovement = definition;
		foreach (SimulationDescriptor descriptor in definition.Descriptors)
		{
			pointOfInterest.AddDescriptor(descriptor, true);
		}
		pointOfInterest.Empire = (Empire)base.Empire;
		if (pointOfInterest.SimulationObject.Parent != city.SimulationObject)
		{
			city.AddChild(pointOfInterest);
		}
		pointOfInterest.Refresh(false);
	}

	/// <summary>
	/// Builds the first improvement of the point of interest at a position, for free.
	/// </summary>
	private void BuildFreePointOfInterestImprovement(City city, WorldPosition worldPosition)
	{
		PointOfInterest pointOfInterest = city.Region.PointOfInterests.FirstOrDefault((PointOfInterest match) => match.WorldPosition == worldPosition);
		if (pointOfInterest == null)
		{
			return;
		}
		PointOfInterestImprovementDefinition definition = this.GetBestImprovementDefinition(city, pointOfInterest, null, new List<StaticString>());
		if (definition != null)
		{
			this.BuildPointOfInterestImprovement(city, pointOfInterest, definition);
		}
	}

	private bool CreateMilitiaUnitsPreprocessor(OrderCreateMilitiaUnits order)
	{
		return this.HasMilitia(order);
	}

	/// <summary>
	/// Raises militia units of the best design for militias, under the order's GUIDs.
	/// </summary>
	private void CreateMilitiaUnitsProcessor(OrderCreateMilitiaUnits order)
	{
		City city = (City)base.GameEntityRepositoryService[order.CityGameEntityGUID];
		UnitDesign unitDesign = base.Empire.GetAgency<DepartmentOfDefense>().FindBestUnitDesignAvailableForMilitiaUnits();
		if (unitDesign == null)
		{
			Diagnostics.LogWarning("The empire has no unit design for militia units.");
			return;
		}
		foreach (GameEntityGUID guid in order.GameEntityGUIDs)
		{
			Unit unit = DepartmentOfDefense.CreateUnitByDesign(guid, unitDesign);
			city.Militia.AddUnit(unit);
			base.GameEntityRepositoryService.Register(unit);
		}
		city.Militia.Refresh(false);
	}

	private bool DestroyMilitiaUnitsPreprocessor(OrderDestroyMilitiaUnits order)
	{
		return this.HasMilitia(order);
	}

	/// <summary>
	/// Whether the city of a militia order exists and has a militia.
	/// </summary>
	private bool HasMilitia(OrderMilitiaUnits order)
	{
		IGameEntity gameEntity;
		return base.GameEntityRepositoryService.TryGetValue(order.CityGameEntityGUID, out gameEntity) && gameEntity is City && ((City)gameEntity).Militia != null;
	}

	private void DestroyMilitiaUnitsProcessor(OrderDestroyMilitiaUnits order)
	{
		City city = (City)base.GameEntityRepositoryService[order.CityGameEntityGUID];
		foreach (GameEntityGUID guid in order.GameEntityGUIDs)
		{
			Unit unit = city.Militia.StandardUnits.FirstOrDefault((Unit match) => match.GUID == guid);
			if (unit != null)
			{
				city.Militia.RemoveUnit(unit);
				base.GameEntityRepositoryService.Unregister(unit);
				unit.Dispose();
			}
		}
		city.Militia.Refresh(false);
	}

	private bool DestroyCityPreprocessor(OrderDestroyCity order)
	{
		IGameEntity gameEntity;
		return base.GameEntityRepositoryService.TryGetValue(order.CityGUID, out gameEntity) && gameEntity is City && this.cities.Contains((City)gameEntity);
	}

	/// <summary>
	/// Destroys a city: the units left in it and its militia are lost, its districts and itself
	/// leave the game; the razing is told with the empire that destroyed it, if any.
	/// </summary>
	private void DestroyCityProcessor(OrderDestroyCity order)
	{
		City city = (City)base.GameEntityRepositoryService[order.CityGUID];
		Empire destroyer = ((Game)base.GameService.Game).GetEmpireByIndex<Empire>(order.DestroyerEmpireIndex);
		Region region = city.Region;
		this.RemoveCity(city, false);
		base.EventService.Notify(new EventCityRazed(base.Empire, region, destroyer, false));
		foreach (Unit unit in city.Units.Concat(city.Militia.Units).ToArray())
		{
			base.GameEntityRepositoryService.Unregister(unit);
			unit.Dispose();
		}
		foreach (District district in city.Districts)
		{
			base.GameEntityRepositoryService.Unregister(district);
		}
		base.GameEntityRepositoryService.Unregister(city.Militia);
		base.GameEntityRepositoryService.Unregister(city);
		city.Dispose();
	}
}
