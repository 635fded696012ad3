using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// What the army actions need of the department: where units may go, whether an army may besiege
/// a city or shake it with an earthquake, and the orders of the actions that it carries out
/// (aspirate, explore, guard, earthquake, unit transfers).
/// </summary>
public partial class DepartmentOfDefense
{
	/// <summary>
	/// The free tiles around a tile, within a distance, where units may stand, the nearest first;
	/// only the invalid position when there is none.
	/// </summary>
	public static IEnumerable<WorldPosition> GetAvailablePositionsForUnitsTranslation(WorldPosition origin, int maximumDistance, Empire empire, GameEntityGUID[] unitGuids, bool checkStopable, PathfindingFlags stopableFlags, bool checkArmies, PathfindingFlags armiesFlags)
	{
		IGameService gameService = Services.GetService<IGameService>();
		Game game = (Game)gameService.Game;
		IWorldPositionningService worldPositionningService = game.Services.GetService<IWorldPositionningService>();
		IPathfindingService pathfindingService = game.Services.GetService<IPathfindingService>();
		List<WorldPosition> positions = new List<WorldPosition>();
		for (int row = 0; row < game.World.WorldParameters.Rows; row++)
		{
			for (int column = 0; column < game.World.WorldParameters.Columns; column++)
			{
				WorldPosition worldPosition = new WorldPosition(row, column);
				int distance = worldPositionningService.GetDistance(origin, worldPosition);
				if (distance < 1 || distance > maximumDistance || (checkArmies && worldPositionningService.GetArmyAtPosition(worldPosition) != null) || (checkStopable && !pathfindingService.IsTileStopable(worldPosition, PathfindingMovementCapacity.Ground, stopableFlags)))
				{
					continue;
				}
				positions.Add(worldPosition);
			}
		}
		if (positions.Count == 0)
		{
			positions.Add(WorldPosition.Invalid);
		}
		return positions.OrderBy((WorldPosition worldPosition) => worldPositionningService.GetDistance(origin, worldPosition));
	}

	/// <summary>
	/// An army may appear on a tile that no army holds and that its movement capacities let it
	/// stop on.
	/// </summary>
	public static bool CheckWhetherTargetPositionIsValidForUseAsArmySpawnLocation(WorldPosition worldPosition, PathfindingMovementCapacity movementCapacities)
	{
		IGameService gameService = Services.GetService<IGameService>();
		IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		IPathfindingService pathfindingService = gameService.Game.Services.GetService<IPathfindingService>();
		return worldPositionningService.GetArmyAtPosition(worldPosition) == null && pathfindingService.IsTileStopable(worldPosition, movementCapacities, PathfindingFlags.None);
	}

	/// <summary>
	/// An army with earthquake power may shake the city of another empire in the region where it
	/// stands, out of battle; an infected city only if the action allows it.
	/// </summary>
	public static bool CanPerformEarthquake(Army army, bool allowInfectedCities, ref List<StaticString> failureFlags)
	{
		IGameService gameService = Services.GetService<IGameService>();
		Region region = gameService.Game.Services.GetService<IWorldPositionningService>().GetRegion(army.WorldPosition);
		if (region == null || region.City == null || region.City.Empire == army.Empire || army.GetPropertyValue(SimulationProperties.EarthquakePower) <= 0f)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (!allowInfectedCities && region.City.IsInfected)
		{
			failureFlags.Add(ArmyAction_ToggleEarthquake.NoCanDoWhileCityIsInfected);
			return false;
		}
		if (army.IsInEncounter)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
			return false;
		}
		return true;
	}

	/// <summary>
	/// An army of units may besiege a city of another empire that no other empire besieges: if
	/// asked, it must stand on one of the city's districts, and diplomacy must let it attack.
	/// </summary>
	public bool CanBesiegeCity(Army army, City city, bool checkDiplomacy, bool checkArmyPosition)
	{
		if (army.UnitsCount == 0 || city.Empire == army.Empire || (city.BesiegingEmpire != null && city.BesiegingEmpire != army.Empire))
		{
			return false;
		}
		if (checkArmyPosition && !city.Districts.Any((District district) => district.WorldPosition == army.WorldPosition))
		{
			return false;
		}
		return !checkDiplomacy || base.Empire.GetAgency<DepartmentOfForeignAffairs>().CanBesiegeCity(city);
	}

	private bool TryGetArmy(GameEntityGUID armyGuid, out Army army)
	{
		if (!base.GameEntityRepositoryService.TryGetValue<Army>(armyGuid, out army) || army.Empire != base.Empire)
		{
			Diagnostics.LogWarning("Order preprocessing failed because the army (guid = {0:X8}) is not one of the empire's.", armyGuid);
			return false;
		}
		return true;
	}

	/// <summary>
	/// An army aspirates the point of interest it stands on, or stops.
	/// </summary>
	private bool ToggleAspiratePreprocessor(OrderToggleAspirate order)
	{
		Army army;
		PointOfInterest pointOfInterest;
		return this.TryGetArmy(order.ArmyGuid, out army) && (!order.State || (base.GameEntityRepositoryService.TryGetValue<PointOfInterest>(order.PointOfInterestGuid, out pointOfInterest) && pointOfInterest.WorldPosition == army.WorldPosition));
	}

	private void ToggleAspirateProcessor(OrderToggleAspirate order)
	{
		((Army)base.GameEntityRepositoryService[order.ArmyGuid]).AspirateTarget = order.State ? order.PointOfInterestGuid : GameEntityGUID.Zero;
	}

	private bool ToggleAutoExplorePreprocessor(OrderToggleAutoExplore order)
	{
		Army army;
		return this.TryGetArmy(order.ArmyGuid, out army);
	}

	private void ToggleAutoExploreProcessor(OrderToggleAutoExplore order)
	{
		((Army)base.GameEntityRepositoryService[order.ArmyGuid]).IsAutoExploring = order.State;
	}

	private bool ToggleGuardPreprocessor(OrderToggleGuard order)
	{
		Army army;
		return this.TryGetArmy(order.ArmyGuid, out army);
	}

	private void ToggleGuardProcessor(OrderToggleGuard order)
	{
		((Army)base.GameEntityRepositoryService[order.ArmyGuid]).IsGuarding = order.State;
	}

	/// <summary>
	/// The server turns the army's earthquake on the city on, if the army may shake it, or off.
	/// </summary>
	private bool ToggleEarthquakePreprocessor(OrderToggleEarthquake order)
	{
		Army army;
		City city;
		if (!this.TryGetArmy(order.ArmyGuid, out army) || !base.GameEntityRepositoryService.TryGetValue<City>(order.CityGuid, out city))
		{
			return false;
		}
		List<StaticString> failureFlags = new List<StaticString>();
		order.NewToggleState = !army.IsEarthquaker;
		return !order.NewToggleState || DepartmentOfDefense.CanPerformEarthquake(army, true, ref failureFlags);
	}

	private void ToggleEarthquakeProcessor(OrderToggleEarthquake order)
	{
		((Army)base.GameEntityRepositoryService[order.ArmyGuid]).SetEarthquakerStatus(order.NewToggleState, false, (City)base.GameEntityRepositoryService[order.CityGuid]);
	}

	/// <summary>
	/// Units of a garrison of the empire go to another garrison that has the slots for them.
	/// </summary>
	private bool TransferUnitsPreprocessor(OrderTransferUnits order)
	{
		Garrison source;
		Garrison destination;
		if (!base.GameEntityRepositoryService.TryGetValue<Garrison>(order.SourceGuid, out source) || source.Empire != base.Empire || !base.GameEntityRepositoryService.TryGetValue<Garrison>(order.DestinationGuid, out destination) || order.TransferedUnitGuids.Length == 0)
		{
			return false;
		}
		Unit[] units = source.Units.Where((Unit unit) => order.TransferedUnitGuids.Contains(unit.GUID)).ToArray();
		return units.Length == order.TransferedUnitGuids.Length && destination.CurrentUnitSlot + units.Sum((Unit unit) => (int)unit.GetPropertyValue(SimulationProperties.UnitSlotCount)) <= destination.MaximumUnitSlot;
	}

	/// <summary>
	/// The units leave their garrison for the other; an army left with no unit is disbanded.
	/// </summary>
	private void TransferUnitsProcessor(OrderTransferUnits order)
	{
		Garrison source = (Garrison)base.GameEntityRepositoryService[order.SourceGuid];
		Garrison destination = (Garrison)base.GameEntityRepositoryService[order.DestinationGuid];
		foreach (Unit unit in source.Units.Where((Unit unit) => order.TransferedUnitGuids.Contains(unit.GUID)).ToArray())
		{
			if (unit == source.Hero)
			{
				source.SetHero(null);
			}
			destination.AddUnit(unit);
		}
		source.Refresh(false);
		destination.Refresh(false);
		Army army = source as Army;
		if (army != null && army.UnitsCount == 0)
		{
			this.RemoveArmy(army);
			base.GameEntityRepositoryService.Unregister(army);
			army.Dispose();
		}
	}
}
