using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using UnityEngine;

/// <summary>
/// The empire's armies and unit designs: making units from designs, keeping the design
/// database (available, hidden and outdated designs), healing units.
/// </summary>
public partial class DepartmentOfDefense : Agency, Cyrotor.Xml.Serialization.IXmlSerializable, IUnitDesignDatabase
{
	public static readonly StaticString TagUndead = new StaticString("Undead");

	/// <summary>
	/// Tags the designs that militias are raised from.
	/// </summary>
	public static readonly StaticString TagMilitia = new StaticString("UnitTypeMilitia");

	/// <summary>
	/// What separates an item's name from its variant in an equipment slot.
	/// </summary>
	public static readonly char[] ItemSeparators = new char[] { '#' };

	/// <summary>
	/// Tags a point of interest that has been pillaged.
	/// </summary>
	public static readonly StaticString PillageStatusDescriptor = new StaticString("PointOfInterestPillaged");

	private readonly List<Army> armies = new List<Army>();

	private readonly List<UnitDesign> availableUnitDesigns = new List<UnitDesign>();

	private readonly List<UnitDesign> outdatedUnitDesigns = new List<UnitDesign>();

	private readonly List<UnitDesign> hiddenUnitDesigns = new List<UnitDesign>();

	private readonly List<UnitBodyDefinition> availableUnitBodyDefinitions = new List<UnitBodyDefinition>();

	private List<DelayedSolitaryUnitSpawnCommand> delayedSolitaryUnitSpawnCommands;

	private SimulationObjectWrapper temporaryGarrison;

	private uint nextAvailableUnitDesignModelId = 1u;

	private EventHandler<ConstructibleElementEventArgs> availableUnitBodyChanged;

	private EventHandler<ConstructibleElementEventArgs> availableUnitDesignChanged;

	public DepartmentOfDefense(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
		this.temporaryGarrison = new SimulationObjectWrapper("TemporaryGarrison");
	}

	/// <summary>
	/// Where a design stands in the unit design database.
	/// </summary>
	public enum UnitDesignState
	{
		Available,
		Hidden,
		Outdated,
	}

	/// <summary>
	/// Why a unit cannot be retrofitted now.
	/// </summary>
	public enum CheckRetrofitPrerequisitesResult
	{
		Ok,
		RegionDoesntBelongToUs,
		WorldPositionIsNotValid,
		GarrisonCityIsUnderSiege,
		GarrisonArmyIsLocked,
		GarrisonArmyIsInEncounter,
	}

	public event EventHandler<ConstructibleElementEventArgs> AvailableUnitBodyChanged
	{
		add
		{
			this.availableUnitBodyChanged = (EventHandler<ConstructibleElementEventArgs>)Delegate.Combine(this.availableUnitBodyChanged, value);
		}
		remove
		{
			this.availableUnitBodyChanged = (EventHandler<ConstructibleElementEventArgs>)Delegate.Remove(this.availableUnitBodyChanged, value);
		}
	}

	public event EventHandler<ConstructibleElementEventArgs> AvailableUnitDesignChanged
	{
		add
		{
			this.availableUnitDesignChanged = (EventHandler<ConstructibleElementEventArgs>)Delegate.Combine(this.availableUnitDesignChanged, value);
		}
		remove
		{
			this.availableUnitDesignChanged = (EventHandler<ConstructibleElementEventArgs>)Delegate.Remove(this.availableUnitDesignChanged, value);
		}
	}

	public event EventHandler<UnitDesignDatabaseChangeEventArgs> UnitDesignDatabaseChange;

	public event EventHandler<ArmyObjectiveUpdatedEventArgs> ArmyObjectiveUpdated;

	public ReadOnlyCollection<Army> Armies
	{
		get
		{
			return this.armies.AsReadOnly();
		}
	}

	public IUnitDesignDatabase UnitDesignDatabase
	{
		get
		{
			return this;
		}
	}

	IEnumerable<UnitDesign> IUnitDesignDatabase.UserDefinedUnitDesigns
	{
		get
		{
			return this.availableUnitDesigns;
		}
	}

	IEnumerable<UnitDesign> IUnitDesignDatabase.GetRegisteredUnitDesignsAsEnumerable()
	{
		return this.availableUnitDesigns.Concat(this.hiddenUnitDesigns).Concat(this.outdatedUnitDesigns);
	}

	public int TurnWhenLastBegun { get; private set; }

	public int TurnWhenLastUnshiftedUnits { get; private set; }

	public int TurnWhenLastImmolatedUnits { get; private set; }

	public bool LandUnitBuildOrPurchased { get; set; }

	/// <summary>
	/// Finds the nearest tile, at most that far from the garrison, where a new army of its units
	/// could stand: land (for units that go on the ground) with no army on it; else an invalid
	/// position.
	/// </summary>
	public static WorldPosition GetFirstAvailablePositionToTransferGarrisonUnits(IWorldPositionable garrison, int maximumDistance, PathfindingMovementCapacity movementCapacity, PathfindingFlags flags)
	{
		IWorldPositionningService worldPositionningService = Services.GetService<IGameService>().Game.Services.GetService<IWorldPositionningService>();
		return worldPositionningService.World.Regions.SelectMany((Region region) => region.WorldPositions).Where((WorldPosition tile) => worldPositionningService.GetDistance(garrison.WorldPosition, tile) <= maximumDistance && ((movementCapacity & PathfindingMovementCapacity.Ground) == 0 || !worldPositionningService.IsWaterTile(tile)) && worldPositionningService.GetArmyAtPosition(tile) == null).OrderBy((WorldPosition tile) => worldPositionningService.GetDistance(garrison.WorldPosition, tile)).DefaultIfEmpty(WorldPosition.Invalid).First();
	}

	/// <summary>
	/// Gets whether the tile hurts the army that stands on it: its units cannot move over the tile
	/// (land units at sea, ships on land).
	/// </summary>
	public bool IsTileHarmfulForArmy(Army army, WorldPosition worldPosition)
	{
		PathfindingMovementCapacity tileMovementCapacity = base.PathfindingService.GetTileMovementCapacity(worldPosition, PathfindingFlags.None);
		return tileMovementCapacity != PathfindingMovementCapacity.None && (tileMovementCapacity & army.GenerateContext().MovementCapacities) == PathfindingMovementCapacity.None;
	}

	/// <summary>
	/// Makes a unit of a design: it holds the descriptors of the design's body and starts at its
	/// maximum health.
	/// </summary>
	public static Unit CreateUnitByDesign(GameEntityGUID guid, UnitDesign unitDesign)
	{
		Unit unit = new Unit(guid, unitDesign);
		if (unitDesign.UnitBodyDefinition != null)
		{
			foreach (SimulationDescriptor descriptor in unitDesign.UnitBodyDefinition.Descriptors)
			{
				unit.AddDescriptor(descriptor, true);
			}
		}
		foreach (StaticString tag in unitDesign.Tags)
		{
			unit.SimulationObject.Tags.AddTag(tag);
		}
		unit.SetPropertyBaseValue(SimulationProperties.Health, unit.GetPropertyValue(SimulationProperties.MaximumHealth));
		unit.Refresh(false);
		return unit;
	}

	/// <summary>
	/// Gets the design of a model that the database holds, in its latest revision, or null.
	/// </summary>
	public static UnitDesign GetClosestUnitDesign(IUnitDesignDatabase unitDesignDatabase, uint model)
	{
		return unitDesignDatabase.GetRegisteredUnitDesignsAsEnumerable().Where((UnitDesign match) => match.Model == model).OrderByDescending((UnitDesign match) => match.ModelRevision).FirstOrDefault();
	}

	/// <summary>
	/// Tells whether units heal on a tile: one of the empire's cities that no empire besieges
	/// (its garrison heals there each turn).
	/// </summary>
	public bool CanBeHealedAtWorldPosition(WorldPosition worldPosition)
	{
		District district = base.WorldPositionningService.GetDistrict(worldPosition);
		return district != null && district.City.Empire == base.Empire && district.City.BesiegingEmpire == null;
	}

	/// <summary>
	/// Heals a unit by its regeneration per turn, a share of its maximum health, made greater by
	/// the garrison's modifier and each rebuilt pacified village.
	/// </summary>
	public static void RegenUnit(Unit unit, float regenModifier, int pacifiedVillageCount)
	{
		float maximumHealth = unit.GetPropertyValue(SimulationProperties.MaximumHealth);
		float health = unit.GetPropertyBaseValue(SimulationProperties.Health);
		if (health >= maximumHealth)
		{
			return;
		}
		float regen = maximumHealth * unit.GetPropertyValue(SimulationProperties.UnitRegenPerTurn) * (1f + regenModifier) * (1f + 0.1f * pacifiedVillageCount);
		unit.SetPropertyBaseValue(SimulationProperties.Health, Mathf.Min(maximumHealth, health + regen));
		unit.Refresh(false);
	}

	public IEnumerable<UnitDesign> GetAvailableUnitDesignsAsEnumerable()
	{
		return this.availableUnitDesigns;
	}

	public IEnumerable<UnitDesign> GetOutdatedUnitDesignsAsEnumerable()
	{
		return this.outdatedUnitDesigns;
	}

	/// <summary>
	/// The militia's design: the available design tagged for militias with the highest model.
	/// </summary>
	public UnitDesign FindBestUnitDesignAvailableForMilitiaUnits()
	{
		return this.availableUnitDesigns.Concat(this.hiddenUnitDesigns).Where((UnitDesign unitDesign) => unitDesign.Tags.Contains(DepartmentOfDefense.TagMilitia)).OrderByDescending((UnitDesign unitDesign) => unitDesign.Model).FirstOrDefault();
	}

	/// <summary>
	/// Raises an army of the given units on a tile; it may be registered as a game entity and
	/// added to the department's armies.
	/// </summary>
	public bool CreateArmy(GameEntityGUID guid, Unit[] units, WorldPosition worldPosition, out Army army, bool register, bool addToDepartment)
	{
		army = null;
		if (!guid.IsValid || !worldPosition.IsValid)
		{
			return false;
		}
		army = new Army(guid);
		SimulationDescriptor descriptor;
		if (base.SimulationDescriptorDatabase != null && base.SimulationDescriptorDatabase.TryGetValue("ClassArmy", out descriptor))
		{
			army.AddDescriptor(descriptor, true);
		}
		army.Empire = (Empire)base.Empire;
		if (addToDepartment)
		{
			this.AddArmy(army);
		}
		if (units != null)
		{
			foreach (Unit unit in units)
			{
				army.AddUnit(unit);
			}
		}
		army.SetWorldPositionAndTeleport(worldPosition, true);
		army.ClientLocalizedName = this.GenerateArmyClientLocalizedName(army);
		if (register)
		{
			base.GameEntityRepositoryService.Register(army);
		}
		army.Refresh(false);
		return true;
	}

	/// <summary>
	/// Adds a design that comes from elsewhere (the market, say) to the database, in the given
	/// state, under a new model.
	/// </summary>
	public UnitDesign RegisterUnitDesign(UnitDesign unitDesign, UnitDesignState unitDesignState)
	{
		return this.AddUnitDesign(unitDesign, this.nextAvailableUnitDesignModelId, unitDesignState);
	}

	public void AddArmy(Army army)
	{
		if (this.armies.Contains(army))
		{
			return;
		}
		this.armies.Add(army);
		army.Empire = (Empire)base.Empire;
		base.Empire.AddChild(army);
		army.Refresh(false);
	}

	public void RemoveArmy(Army army)
	{
		if (this.armies.Remove(army))
		{
			base.Empire.RemoveChild(army);
		}
	}

	/// <summary>
	/// After a battle, the garrison works out its units' health again.
	/// </summary>
	public void UpdateLifeAfterEncounter(IGarrison garrison)
	{
		garrison.UpdateLifeAfterEncounter(garrison.Encounter);
	}

	/// <summary>
	/// After a battle, the dead units of a garrison leave the game; an army left empty goes too,
	/// as a transfer's does (a kaiju's army stays its kaiju's, whose council sees it stunned).
	/// </summary>
	public void CleanGarrisonAfterEncounter(IGarrison garrison)
	{
		foreach (Unit unit in garrison.StandardUnits.ToArray())
		{
			if (unit.GetPropertyValue(SimulationProperties.Health) <= 0f)
			{
				garrison.RemoveUnit(unit);
				if (base.GameEntityRepositoryService != null)
				{
					base.GameEntityRepositoryService.Unregister(unit);
				}
				unit.Dispose();
			}
		}
		Army army = garrison as Army;
		if (army != null && !(army is KaijuArmy) && army.UnitsCount == 0)
		{
			this.RemoveArmy(army);
			base.GameEntityRepositoryService.Unregister(army);
			army.Dispose();
		}
	}

	/// <summary>
	/// Turns an army's privateers status on or off.
	/// </summary>
	public void TogglePrivateers(Army army, bool value)
	{
		SimulationDescriptor descriptor;
		if (base.SimulationDescriptorDatabase == null || !base.SimulationDescriptorDatabase.TryGetValue(Army.ReadOnlyPrivateers, out descriptor))
		{
			return;
		}
		if (value)
		{
			army.AddDescriptor(descriptor, true);
		}
		else
		{
			army.RemoveDescriptor(descriptor);
		}
		army.Refresh(false);
	}

	/// <summary>
	/// A point of interest can be pillaged when it stands in a region with a city.
	/// </summary>
	public static bool IsPointOfInterestSuitableForPillage(PointOfInterest pointOfInterest)
	{
		return pointOfInterest.Region != null && pointOfInterest.Region.City != null;
	}

	/// <summary>
	/// An army may pillage a point of interest that is not being pillaged, in a region owned by
	/// another empire.
	/// </summary>
	public static bool CanStartPillage(Army army, PointOfInterest pointOfInterest, bool checkArmyState)
	{
		if (pointOfInterest.ArmyPillaging.IsValid || pointOfInterest.Region == null || pointOfInterest.Region.City == null || pointOfInterest.Region.City.Empire == army.Empire)
		{
			return false;
		}
		return !checkArmyState || (!army.IsPillaging && !army.IsInEncounter);
	}

	protected override IEnumerator OnInitialize()
	{
		yield return base.OnInitialize();
		this.UnlockUnitDesign();
	}

	/// <summary>
	/// The armies of a loaded game are registered in it.
	/// </summary>
	protected override IEnumerator OnLoadGame(Cyrotor.Unity.Game.Game game)
	{
		yield return base.OnLoadGame(game);
		foreach (Army army in this.armies.Where((Army army) => !base.GameEntityRepositoryService.Contains(army.GUID)))
		{
			base.GameEntityRepositoryService.Register(army);
		}
	}

	/// <summary>
	/// Names an army for the player: its empire's armies are numbered.
	/// </summary>
	public string GenerateArmyClientLocalizedName(Army army)
	{
		return string.Format("{0} {1}", ((Empire)base.Empire).LocalizedName, this.armies.Count + 1);
	}

	/// <summary>
	/// Adds to the database the unit bodies and the designs of the unit design database that the
	/// empire's faction may use: those without a faction tag, and those tagged with its affinity.
	/// </summary>
	private void UnlockUnitDesign()
	{
		IDatabase<UnitBodyDefinition> bodies = Databases.GetDatabase<UnitBodyDefinition>(false);
		if (bodies != null)
		{
			foreach (UnitBodyDefinition unitBodyDefinition in bodies)
			{
				this.AddUnitBodyDefinition(unitBodyDefinition);
			}
		}
		IDatabase<UnitDesign> designs = Databases.GetDatabase<UnitDesign>(false);
		if (designs == null)
		{
			return;
		}
		Faction faction = ((Empire)base.Empire).Faction;
		foreach (UnitDesign unitDesign in designs.OrderBy((UnitDesign design) => design.Model))
		{
			bool factionDesign = unitDesign.Tags.Any((StaticString tag) => ((string)tag).StartsWith("Affinity", StringComparison.Ordinal));
			if (!factionDesign || (faction != null && faction.Affinity != null && unitDesign.Tags.Contains(faction.Affinity.Name)))
			{
				this.AddUnitDesign(unitDesign, unitDesign.Model, unitDesign.Hidden ? UnitDesignState.Hidden : UnitDesignState.Available);
			}
		}
	}

	/// <summary>
	/// Moves a design of the available or hidden list to the outdated one.
	/// </summary>
	private void RemoveUnitDesign(uint model, uint modelRevision)
	{
		UnitDesign unitDesign = this.availableUnitDesigns.Concat(this.hiddenUnitDesigns).FirstOrDefault((UnitDesign match) => match.Model == model && match.ModelRevision == modelRevision);
		if (unitDesign == null)
		{
			return;
		}
		this.availableUnitDesigns.Remove(unitDesign);
		this.hiddenUnitDesigns.Remove(unitDesign);
		this.AddUnitDesign(unitDesign, model, UnitDesignState.Outdated);
	}

	private void NotifyUnitDesignDatabaseChange(UnitDesign unitDesign, UnitDesignDatabaseChangeEventArgs.UnitDesignDatabaseChangeAction action)
	{
		if (this.UnitDesignDatabaseChange != null)
		{
			this.UnitDesignDatabaseChange(this, new UnitDesignDatabaseChangeEventArgs(unitDesign, action));
		}
	}

	private bool IsUnitDesignModelExistInArmies(UnitDesign unitDesign)
	{
		return this.armies.Any((Army army) => DepartmentOfDefense.HasUnitOfDesign(army, unitDesign));
	}

	private bool IsUnitDesignModelExistInCityConstructionQueue(UnitDesign unitDesign)
	{
		return false;
	}

	private bool IsUnitDesignModelExistInCityGarrison(UnitDesign unitDesign)
	{
		DepartmentOfTheInterior departmentOfTheInterior = base.Empire.GetAgency<DepartmentOfTheInterior>();
		return departmentOfTheInterior != null && departmentOfTheInterior.Cities.Any((City city) => DepartmentOfDefense.HasUnitOfDesign(city, unitDesign) || (city.Militia != null && DepartmentOfDefense.HasUnitOfDesign(city.Militia, unitDesign)));
	}

	private bool IsUnitModelDesignExistInConvertedVillage(UnitDesign unitDesign)
	{
		return false;
	}

	private bool IsUnitModelDeisgnExistInColossusSpawnCommand(UnitDesign unitDesign)
	{
		return this.delayedSolitaryUnitSpawnCommands != null && this.delayedSolitaryUnitSpawnCommands.Any((DelayedSolitaryUnitSpawnCommand command) => command.UnitDesign != null && command.UnitDesign.Model == unitDesign.Model && command.UnitDesign.ModelRevision == unitDesign.ModelRevision);
	}

	private bool IsUnitModelDesignExistInOwnedFortresses(UnitDesign unitDesign)
	{
		DepartmentOfTheInterior departmentOfTheInterior = base.Empire.GetAgency<DepartmentOfTheInterior>();
		return departmentOfTheInterior != null && departmentOfTheInterior.OccupiedFortresses.Any((Fortress fortress) => DepartmentOfDefense.HasUnitOfDesign(fortress, unitDesign));
	}

	private bool IsUnitDesignModelExistInCampGarrison(UnitDesign unitDesign)
	{
		DepartmentOfTheInterior departmentOfTheInterior = base.Empire.GetAgency<DepartmentOfTheInterior>();
		return departmentOfTheInterior != null && departmentOfTheInterior.Cities.Any((City city) => city.Camp != null && DepartmentOfDefense.HasUnitOfDesign(city.Camp, unitDesign));
	}

	private bool IsUnitDesignModelExistInKaijuGarrison(UnitDesign unitDesign)
	{
		return false;
	}

	/// <summary>
	/// What retrofitting a unit to a newer revision of its design costs: the resources of the
	/// equipment that the new revision adds.
	/// </summary>
	private void GetRetrofitCosts(Unit unit, UnitDesign newestUnitDesign, ref List<ConstructionCost> constructionCostList)
	{
		List<StaticString> oldEquipedItems = unit.UnitDesign.UnitEquipmentSet.Slots.Where((UnitEquipmentSet.Slot slot) => !StaticString.IsNullOrEmpty(slot.ItemName)).Select((UnitEquipmentSet.Slot slot) => new StaticString(((string)slot.ItemName).Split(DepartmentOfDefense.ItemSeparators)[0])).Distinct().ToList();
		List<StaticString> newStuff = new List<StaticString>();
		this.ComputeNewEquipement(newestUnitDesign.UnitEquipmentSet, ref oldEquipedItems, ref newStuff);
		if (newStuff.Count > 0)
		{
			constructionCostList.Add(new ConstructionCost(DepartmentOfTheTreasury.Resources.EmpireMoney, 10f * newStuff.Count, true, false));
		}
	}

	/// <summary>
	/// Each army that pillages wears down its target's defense by its pillage power; with none
	/// left, the point of interest is pillaged, the army is free again and its empire gets the
	/// rewards.
	/// </summary>
	private IEnumerator GameClientState_Turn_End_UpdatePillage(string context, string name)
	{
		foreach (Army army in this.armies.Where((Army match) => match.IsPillaging).ToArray())
		{
			PointOfInterest pointOfInterest;
			if (!base.GameEntityRepositoryService.TryGetValue<PointOfInterest>(army.PillageTarget, out pointOfInterest))
			{
				army.SetPillageTarget(GameEntityGUID.Zero);
				continue;
			}
			float pillageDefense = Mathf.Max(0f, pointOfInterest.GetPropertyValue(SimulationProperties.PillageDefense) - army.GetPropertyValue(SimulationProperties.PillagePower));
			pointOfInterest.SetPropertyBaseValue(SimulationProperties.PillageDefense, pillageDefense);
			pointOfInterest.Refresh(false);
			if (pillageDefense <= 0f)
			{
				pointOfInterest.SimulationObject.Tags.AddTag(DepartmentOfDefense.PillageStatusDescriptor);
				this.StopPillage(army, pointOfInterest);
				this.GivePillageRewards(army, pointOfInterest);
			}
		}
		yield break;
	}

	/// <summary>
	/// Gives the army's empire the rewards of each pillage reward definition whose tags the point
	/// of interest holds, worked out on the army.
	/// </summary>
	private void GivePillageRewards(Army army, PointOfInterest pointOfInterest)
	{
		IDatabase<PillageRewardDefinition> database = Databases.GetDatabase<PillageRewardDefinition>(false);
		if (database == null)
		{
			return;
		}
		InterpreterContext context = new InterpreterContext(army.SimulationObject);
		foreach (PillageRewardDefinition definition in database.Where((PillageRewardDefinition match) => match.PointOfInterestTags.All(pointOfInterest.SimulationObject.Tags.Contains)))
		{
			foreach (PillageReward reward in definition.Rewards)
			{
				IDroppableWithRewardAllocation droppable = reward.ComputeReward(army, context) as IDroppableWithRewardAllocation;
				if (droppable != null)
				{
					droppable.AllocateRewardTo(army.Empire, army);
				}
			}
		}
	}

	/// <summary>
	/// An army of the empire starts pillaging a point of interest on or next to its tile, if it
	/// may, or stops the pillage it runs.
	/// </summary>
	private bool TogglePillagePreprocessor(OrderTogglePillage order)
	{
		Army army;
		if (!base.GameEntityRepositoryService.TryGetValue<Army>(order.ArmyGuid, out army) || army.Empire != base.Empire)
		{
			Diagnostics.LogWarning("Order preprocessing failed because the army (guid = {0:X8}) is not one of the empire's.", order.ArmyGuid);
			return false;
		}
		if (!order.State)
		{
			return army.IsPillaging;
		}
		PointOfInterest pointOfInterest;
		if (!base.GameEntityRepositoryService.TryGetValue<PointOfInterest>(order.PointOfInterestGuid, out pointOfInterest) || base.WorldPositionningService.GetDistance(army.WorldPosition, pointOfInterest.WorldPosition) > 1 || !DepartmentOfDefense.CanStartPillage(army, pointOfInterest, true))
		{
			Diagnostics.LogWarning("Order preprocessing failed because the army (guid = {0:X8}) cannot pillage the point of interest (guid = {1:X8}).", order.ArmyGuid, order.PointOfInterestGuid);
			return false;
		}
		return true;
	}

	private void TogglePillageProcessor(OrderTogglePillage order)
	{
		Army army = (Army)base.GameEntityRepositoryService[order.ArmyGuid];
		PointOfInterest pointOfInterest;
		if (order.State && base.GameEntityRepositoryService.TryGetValue<PointOfInterest>(order.PointOfInterestGuid, out pointOfInterest))
		{
			this.StartPillage(army, pointOfInterest);
		}
		else if (!order.State && base.GameEntityRepositoryService.TryGetValue<PointOfInterest>(army.PillageTarget, out pointOfInterest))
		{
			this.StopPillage(army, pointOfInterest);
		}
	}

	private void StopPillage(Army army, PointOfInterest pointOfInterest)
	{
		pointOfInterest.SetArmyPillaging(GameEntityGUID.Zero);
		army.SetPillageTarget(GameEntityGUID.Zero);
	}

	/// <summary>
	/// An available design may be given an equipment set that its body takes, the slots left
	/// empty filled with the body's items; the server numbers the edit as the design's next
	/// revision.
	/// </summary>
	private bool EditUnitDesignPreprocessor(OrderEditUnitDesign order)
	{
		UnitDesign unitDesign = this.availableUnitDesigns.FirstOrDefault((UnitDesign match) => match.Model == order.UnitDesignModel);
		if (unitDesign != null && this.CheckWhetherUnitDesignMatchUnitBodyEquipmentSet(unitDesign.UnitBodyDefinition, order.UnitEquipmentSet))
		{
			this.GenerateUnitEquipmentDefault(unitDesign.UnitBodyDefinition.UnitEquipmentSet, order.UnitEquipmentSet);
		}
		if (unitDesign == null || !this.IsUnitEquipmentSetValid(unitDesign.UnitBodyDefinition, order.UnitEquipmentSet))
		{
			Diagnostics.LogWarning("Order preprocessing failed because the unit design {0} is not available or its equipment does not fit its body.", order.UnitDesignModel);
			return false;
		}
		order.UnitDesignModelRevision = unitDesign.ModelRevision + 1u;
		return true;
	}

	/// <summary>
	/// The new revision becomes the available design; the one it replaces is outdated.
	/// </summary>
	private void EditUnitDesignProcessor(OrderEditUnitDesign order)
	{
		UnitDesign unitDesign = (UnitDesign)this.availableUnitDesigns.First((UnitDesign match) => match.Model == order.UnitDesignModel).Clone();
		unitDesign.ModelRevision = order.UnitDesignModelRevision;
		unitDesign.XmlSerializableUnitEquipmentSet = order.UnitEquipmentSet;
		this.AddUnitDesign(unitDesign, order.UnitDesignModel, UnitDesignState.Available);
	}

	private bool UpdateArmyObjectivePreprocessor(OrderUpdateArmyObjective order)
	{
		Army army;
		if (!base.GameEntityRepositoryService.TryGetValue<Army>(order.ArmyGUID, out army) || army.Empire != base.Empire)
		{
			Diagnostics.LogWarning("Order preprocessing failed because the army (guid = {0:X8}) is not one of the empire's.", order.ArmyGUID);
			return false;
		}
		return true;
	}

	/// <summary>
	/// The army's new quest objective is told to the department's listeners.
	/// </summary>
	private void UpdateArmyObjectiveProcessor(OrderUpdateArmyObjective order)
	{
		if (this.ArmyObjectiveUpdated != null)
		{
			this.ArmyObjectiveUpdated(this, new ArmyObjectiveUpdatedEventArgs(order.ArmyGUID, order.Objective));
		}
	}

	private static bool HasUnitOfDesign(Garrison garrison, UnitDesign unitDesign)
	{
		return garrison.Units.Any((Unit unit) => unit.UnitDesign != null && unit.UnitDesign.Model == unitDesign.Model && unit.UnitDesign.ModelRevision == unitDesign.ModelRevision);
	}
}
