/*
 * Runs the empire's per-turn city work as coroutines that take a context and a name, and keeps the
 * region and tower state that depends on which cities the empire holds. Most handlers loop over
 * the shared cities list, and they touch only city, unit and empire simulation properties or post
 * orders through the server player controller. Removing a city goes through RemoveCity, which
 * notifies OnCitiesCollectionChanged before it clears the region's city link.
 * OnCitiesCollectionChanged and OnSeasonChange rebuild each region's neighbourhood bits by the
 * same method. Pending district and extension orders are queued elsewhere and posted and cleared
 * when the server turn ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Cyrotor;
using Cyrotor.Extensions;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using Cyrotor.Utilities.Maps;
using Cyrotor.Xml.Serialization;
using UnityEngine;

public partial class DepartmentOfTheInterior : Agency, IXmlSerializable
{
	/// <summary>
	/// Each city's population is recomputed before it is verified, so the check sees the values
	/// just computed.
	/// </summary>
	private IEnumerator GameClient_Turn_End_ComputeCityPopulation(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			ComputeCityPopulation(cities[i], true);
			VerifyOverallPopulation(cities[i]);
		}
		yield break;
	}

	/// <summary>
	/// Only major empires upgrade militia, and cities that are besieged, under earthquake or
	/// without a militia are skipped. Outdated units are collected during the loop and swapped
	/// after it, so the militia is not changed while its units are being enumerated.
	/// </summary>
	private IEnumerator GameClientState_Turn_Begin_UpdateMilitia(string context, string name)
	{
		if (!(base.Empire is MajorEmpire))
		{
			yield break;
		}
		DepartmentOfDefense departmentOfDefense = base.Empire.GetAgency<DepartmentOfDefense>();
		Diagnostics.Assert(departmentOfDefense != null);
		for (int cityIndex = 0; cityIndex < cities.Count; cityIndex++)
		{
			if (cities[cityIndex].BesiegingEmpire != null || cities[cityIndex].IsUnderEarthquake || cities[cityIndex].Militia == null)
			{
				continue;
			}
			// The best available militia design is looked up again for every city that passes the
			// filter.
			UnitDesign unitDesign = departmentOfDefense.FindBestUnitDesignAvailableForMilitiaUnits();
			List<Unit> newUnits = new List<Unit>();
			List<float> experiences = new List<float>();
			List<Unit> oldUnits = new List<Unit>();
			foreach (Unit standardUnit in cities[cityIndex].Militia.StandardUnits)
			{
				// A unit whose design model is lower than the best design's, e.g. model 2 against
				// 3, is replaced, and its accumulated experience is stored at the same index as
				// its replacement.
				if (standardUnit.UnitDesign.Model < unitDesign.Model)
				{
					// The replacement reuses the old unit's GUID, so the old unit is unregistered
					// below before the new one is registered.
					Unit newUnit = DepartmentOfDefense.CreateUnitByDesign(standardUnit.GUID, unitDesign);
					experiences.Add(standardUnit.GetPropertyValue(SimulationProperties.UnitAccumulatedExperience));
					newUnits.Add(newUnit);
					oldUnits.Add(standardUnit);
					continue;
				}
				// Units that are not replaced are healed: a base health below the modified maximum
				// is raised to that maximum.
				float maximumHealth = standardUnit.GetPropertyValue(SimulationProperties.MaximumHealth);
				float health = standardUnit.GetPropertyBaseValue(SimulationProperties.Health);
				if (health < maximumHealth)
				{
					standardUnit.SetPropertyBaseValue(SimulationProperties.Health, maximumHealth);
				}
			}
			if (newUnits == null || newUnits.Count <= 0 || oldUnits.Count <= 0)
			{
				continue;
			}
			// The old units are removed from the militia, unregistered from the entity repository
			// and disposed.
			for (int i = oldUnits.Count - 1; i >= 0; i--)
			{
				Unit unit = oldUnits[i];
				cities[cityIndex].Militia.RemoveUnit(unit);
				GameEntityRepositoryService.Unregister(unit.GUID);
				unit.Dispose();
			}
			oldUnits.Clear();
			for (int j = 0; j < newUnits.Count; j++)
			{
				cities[cityIndex].Militia.AddUnit(newUnits[j]);
				((IRepositoryService<IGameEntity>)GameEntityRepositoryService).Register(newUnits[j]);
				// Each experience value is matched to its new unit by index, since newUnits and
				// experiences are filled in step.
				newUnits[j].GainXp(experiences[j], false, true);
			}
		}
	}

	/// <summary>
	/// Ownership is recomputed for every city at the start of the turn.
	/// </summary>
	private IEnumerator GameClientState_Turn_Begin_UpdateOwnership(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			ComputeOwnership(cities[i]);
		}
		yield break;
	}

	/// <summary>
	/// Siege state is updated before earthquake damage for each city.
	/// </summary>
	private IEnumerator GameClient_Turn_End_ComputeCityDefensePoint(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			UpdateSiegeAtEndTurn(cities[i]);
			GameClient_TurnEnd_UpdateEarthquakeDamage(cities[i]);
		}
		yield break;
	}

	/// <summary>
	/// A negative base value means no round-up is running, so it stays as it is; 0 or more goes up
	/// by one each turn, e.g. 0 becomes 1 and -1 stays -1.
	/// </summary>
	private IEnumerator GameClient_Turn_End_ComputeRoundUpProgress(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			int roundUpProgress = (int)cities[i].GetPropertyBaseValue(SimulationProperties.RoundUpProgress);
			if (roundUpProgress >= 0)
			{
				cities[i].SetPropertyBaseValue(SimulationProperties.RoundUpProgress, roundUpProgress + 1);
			}
		}
		yield break;
	}

	/// <summary>
	/// The server runs a round-up once the modified progress is positive and reaches the activation
	/// turn, e.g. progress 3 with activation 3. A progress of 0 never triggers it, and nothing
	/// happens without an intelligence department.
	/// </summary>
	private IEnumerator GameServer_Turn_Ended_CheckRoundUpExecution(string context, string name)
	{
		if (departmentOfIntelligence == null)
		{
			yield break;
		}
		for (int i = 0; i < cities.Count; i++)
		{
			int progress = (int)cities[i].GetPropertyValue(SimulationProperties.RoundUpProgress);
			int roundUpTurnToActivate = (int)cities[i].GetPropertyValue(SimulationProperties.RoundUpTurnToActivate);
			if (progress > 0 && progress >= roundUpTurnToActivate)
			{
				departmentOfIntelligence.ExecuteRoundUp(cities[i]);
			}
		}
		yield break;
	}

	/// <summary>
	/// The empire's cooldown is read as a modified value and lowered by one into its base value
	/// while it is positive, e.g. 2 becomes 1 and then 0.
	/// </summary>
	private IEnumerator GameClientState_Turn_End_PopulationBuyoutCooldown(string context, string name)
	{
		float cooldown = ((SimulationObjectWrapper)base.Empire).GetPropertyValue(SimulationProperties.PopulationBuyoutCooldown);
		if (cooldown > 0f)
		{
			cooldown -= 1f;
			((SimulationObjectWrapper)base.Empire).SetPropertyBaseValue(SimulationProperties.PopulationBuyoutCooldown, cooldown);
		}
		yield break;
	}

	/// <summary>
	/// City garrison units, militia units and units in occupied fortresses each gain their own
	/// per-turn experience; null fortresses and null units are skipped.
	/// </summary>
	private IEnumerator GameClientState_Turn_End_UnitExperiencePerTurnGain(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			foreach (Unit unit in cities[i].Units)
			{
				unit.GainXp(unit.GetPropertyValue(SimulationProperties.UnitExperienceGainPerTurn), false, true);
			}
			foreach (Unit unit in cities[i].Militia.Units)
			{
				unit.GainXp(unit.GetPropertyValue(SimulationProperties.UnitExperienceGainPerTurn), false, true);
			}
		}
		for (int j = 0; j < OccupiedFortresses.Count; j++)
		{
			if (OccupiedFortresses[j] == null)
			{
				continue;
			}
			foreach (Unit unit in OccupiedFortresses[j].Units)
			{
				if (unit != null)
				{
					unit.GainXp(unit.GetPropertyValue(SimulationProperties.UnitExperienceGainPerTurn), false, true);
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Camp units regenerate even when the city is besieged or under earthquake. The garrison
	/// regenerates only otherwise, and both use the city's regen modifier and its floored
	/// pacified-village count, e.g. 2.7 gives 2.
	/// </summary>
	private IEnumerator GameClientState_Turn_End_UnitHealthPerTurnGain(string context, string name)
	{
		DepartmentOfDefense defense = base.Empire.GetAgency<DepartmentOfDefense>();
		for (int i = 0; i < cities.Count; i++)
		{
			float regenModifier = cities[i].GetPropertyValue(SimulationProperties.InGarrisonRegenModifier);
			int pacifiedVillageCount = Mathf.FloorToInt(cities[i].GetPropertyValue(SimulationProperties.NumberOfRebuildPacifiedVillage));
			if (cities[i].Camp != null)
			{
				foreach (Unit unit in cities[i].Camp.Units)
				{
					DepartmentOfDefense.RegenUnit(unit, regenModifier, pacifiedVillageCount);
				}
				cities[i].Camp.Refresh(false);
			}
			if (cities[i].BesiegingEmpire != null || cities[i].IsUnderEarthquake)
			{
				continue;
			}
			foreach (Unit unit in cities[i].Units)
			{
				DepartmentOfDefense.RegenUnit(unit, regenModifier, pacifiedVillageCount);
			}
			cities[i].Refresh(false);
			defense.CleanGarrisonAfterEncounter(cities[i]);
		}
		yield break;
	}

	/// <summary>
	/// The loop runs over a snapshot of the cities because it posts destroy and transfer orders
	/// while iterating. It yields once per destroyed city.
	/// </summary>
	private IEnumerator GameServerState_Turn_Begin_DestroyRazedCities(string context, string name)
	{
		City[] citiesCopy = Cities.ToArray();
		for (int i = 0; i < citiesCopy.Length; i++)
		{
			// Only razed cities whose razing turn has arrived are processed.
			if (!citiesCopy[i].SimulationObject.Tags.Contains(City.TagCityStatusRazed))
			{
				continue;
			}
			if (citiesCopy[i].TurnWhenToProceedWithRazing > (GameService.Game as Game).Turn)
			{
				continue;
			}
			if (citiesCopy[i].StandardUnits.Count > 0)
			{
				GameEntityGUID[] guids = citiesCopy[i].StandardUnits.Select((Unit unit) => unit.GUID).ToArray();
				// The garrison is evacuated in armies of at most this many units, e.g. 7 units
				// with 3 slots give batches of 3, 3 and 1.
				int maximumNumberOfUnitsPerArmy = (int)((SimulationObjectWrapper)base.Empire).GetPropertyValue(SimulationProperties.ArmyUnitSlot);
				if (maximumNumberOfUnitsPerArmy <= 0)
				{
					Diagnostics.LogWarning("The maximum number Of units per army doesn't allow for transfer.");
					continue;
				}
				WorldArea listEnclosingWorldArea = new WorldArea(new WorldPosition[] { citiesCopy[i].WorldPosition });
				// index and the growth allowance live outside the batch loop, so each batch
				// resumes the tile search after the last tile tried and does not take a tile
				// already given to an earlier batch.
				int index = 0;
				int maximumNumberOfGrowths = 1;
				int startIndex = 0;
				while (startIndex < guids.Length)
				{
					int batchSize = guids.Length - startIndex;
					if (batchSize > maximumNumberOfUnitsPerArmy)
					{
						batchSize = maximumNumberOfUnitsPerArmy;
					}
					// fallbackPosition holds the first tile in the city's region that is passable
					// and reachable from the city but not a legal stopping point. It is used only
					// when no proper stopping tile is found.
					WorldPosition worldPosition = WorldPosition.Invalid;
					WorldPosition fallbackPosition = WorldPosition.Invalid;
					bool positionFound = false;
					IGameService gameService = Cyrotor.Unity.Framework.Services.GetService<IGameService>();
					Diagnostics.Assert(gameService != null);
					IPathfindingService pathfindingService = gameService.Game.Services.GetService<IPathfindingService>();
					IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
					Game game = gameService.Game as Game;
					GridMap<Army> armyMap = ((game == null) ? null : (game.World.Atlas.GetMap(WorldAtlas.Maps.Armies) as GridMap<Army>));
					do
					{
						// The search starts on the city tile. When the candidates run out, the
						// area is grown once, and if that adds no tiles the search ends with no
						// position.
						if (index >= listEnclosingWorldArea.WorldPositions.Count)
						{
							if (maximumNumberOfGrowths-- > 0)
							{
								listEnclosingWorldArea = listEnclosingWorldArea.Grow(WorldPositionningService.World.WorldParameters);
							}
							if (index >= listEnclosingWorldArea.WorldPositions.Count)
							{
								worldPosition = WorldPosition.Invalid;
								break;
							}
						}
						worldPosition = listEnclosingWorldArea.WorldPositions[index++];
						positionFound = worldPosition.IsValid;
						if (positionFound && armyMap != null)
						{
							// A tile that already holds an army is rejected; continue jumps to the
							// loop condition, which repeats because positionFound is false.
							if (armyMap.GetValue(worldPosition) != null)
							{
								positionFound = false;
								continue;
							}
						}
						// The tile must lie in the city's own region.
						if (citiesCopy[i].Region != worldPositionningService.GetRegion(worldPosition))
						{
							positionFound = false;
						}
						else if (positionFound && pathfindingService != null)
						{
							bool stopableAndPassable = pathfindingService.IsTileStopableAndPassable(worldPosition, PathfindingMovementCapacity.Ground, PathfindingFlags.IgnoreFogOfWar);
							bool transitionPassable = pathfindingService.IsTransitionPassable(citiesCopy[i].WorldPosition, worldPosition, PathfindingMovementCapacity.Ground, PathfindingFlags.None);
							// The city's own tile needs only to be stoppable; every other tile
							// must also be reachable by a passable transition from the city.
							if (!stopableAndPassable || (citiesCopy[i].WorldPosition != worldPosition && !transitionPassable))
							{
								positionFound = false;
								if (!fallbackPosition.IsValid && pathfindingService.IsTilePassable(worldPosition, PathfindingMovementCapacity.Ground, PathfindingFlags.IgnoreFogOfWar) && pathfindingService.IsTransitionPassable(citiesCopy[i].WorldPosition, worldPosition, PathfindingMovementCapacity.Ground, PathfindingFlags.None))
								{
									fallbackPosition = worldPosition;
								}
							}
						}
					}
					while (!positionFound);
					// The loop also ends with positionFound false when the area runs out, so
					// worldPosition is reset to Invalid in that case.
					if (!positionFound)
					{
						worldPosition = WorldPosition.Invalid;
					}
					if (!worldPosition.IsValid && fallbackPosition.IsValid)
					{
						worldPosition = fallbackPosition;
					}
					// When no tile is found, the remaining units are not transferred and the batch
					// loop stops.
					if (worldPosition.IsValid)
					{
						GameEntityGUID[] batchGuids = new GameEntityGUID[batchSize];
						Array.Copy(guids, startIndex, batchGuids, 0, batchSize);
						OrderTransferGarrisonToNewArmy order = new OrderTransferGarrisonToNewArmy(base.Empire.Index, citiesCopy[i].GUID, batchGuids, worldPosition, StaticString.Empty, false, true, true);
						((Empire)base.Empire).PlayerControllers.Server.PostOrder(order);
						startIndex += batchSize;
						continue;
					}
					break;
				}
			}
			// The destroy order is posted whether or not every unit could be evacuated.
			OrderDestroyCity destroyCityOrder = new OrderDestroyCity(base.Empire.Index, citiesCopy[i].GUID, citiesCopy[i].ShouldRazeRegionBuildingWithSelf, citiesCopy[i].ShouldInjureSpyOnRaze, -1);
			((Empire)base.Empire).PlayerControllers.Server.PostOrder(destroyCityOrder);
			yield return null;
		}
	}

	/// <summary>
	/// Queued district orders are posted in queue order, then the queue is emptied so none is
	/// posted twice.
	/// </summary>
	private IEnumerator GameServerState_Turn_Ended_ExecutePendingDistrictConstruction(string context, string name)
	{
		Empire empire = base.Empire as Empire;
		for (int i = 0; i < pendingDistrictConstructions.Count; i++)
		{
			empire.PlayerControllers.Server.PostOrder(pendingDistrictConstructions[i]);
		}
		pendingDistrictConstructions.Clear();
		yield break;
	}

	/// <summary>
	/// Queued extension orders are posted in queue order, then the queue is emptied.
	/// </summary>
	private IEnumerator GameServerState_Turn_Ended_ExecutePendingExtension(string context, string name)
	{
		Empire empire = base.Empire as Empire;
		for (int i = 0; i < pendingExtensions.Count; i++)
		{
			empire.PlayerControllers.Server.PostOrder(pendingExtensions[i]);
		}
		pendingExtensions.Clear();
		yield break;
	}

	/// <summary>
	/// Each city is refreshed before its defense point is copied to its region's towers, so the
	/// towers get the refreshed value.
	/// </summary>
	private IEnumerator GameClientState_Turn_Begin_RefreshDefensiveTowerPower(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			if (cities[i] != null)
			{
				cities[i].Refresh(true);
				RefreshDefensiveTowerPower(cities[i].Region);
			}
		}
		yield break;
	}

	/// <summary>
	/// The limit is computed from the empire's simulation object and the given population.
	/// </summary>
	private float GetGrowthLimit(float population)
	{
		return ComputeGrowthLimit(((SimulationObjectWrapper)base.Empire).SimulationObject, population);
	}

	/// <summary>
	/// The list is sorted by value from highest to lowest, with equal values ordered by ascending
	/// priority. The first entry that stays non-negative, and that stays within the efficiency
	/// limit when the modifier is positive, takes the whole modifier. E.g. values 3 and 1 with +1
	/// and limit 3: 3 would become 4, so 1 becomes 2; with -1 the 3 becomes 2. If no entry
	/// qualifies, nothing changes.
	/// </summary>
	private void MovePopulation(int modifier, float efficencyLimit)
	{
		specializedPopulations.Sort((SpecializedPopulation left, SpecializedPopulation right) => (left.Value == right.Value) ? left.Priority.CompareTo(right.Priority) : (-1 * left.Value.CompareTo(right.Value)));
		for (int i = 0; i < specializedPopulations.Count; i++)
		{
			if (specializedPopulations[i].Value >= 0f && specializedPopulations[i].Value + (float)modifier >= 0f && (modifier < 0 || specializedPopulations[i].Value + (float)modifier <= efficencyLimit))
			{
				specializedPopulations[i].Value += modifier;
				return;
			}
		}
		specializedPopulations.Sort((SpecializedPopulation left, SpecializedPopulation right) => (left.Value == right.Value) ? left.Priority.CompareTo(right.Priority) : (-1 * left.Value.CompareTo(right.Value)));
		for (int j = 0; j < specializedPopulations.Count; j++)
		{
			if (specializedPopulations[j].Value >= 0f && specializedPopulations[j].Value + (float)modifier >= 0f && (modifier < 0 || specializedPopulations[j].Value + (float)modifier <= efficencyLimit))
			{
				specializedPopulations[j].Value += modifier;
				return;
			}
		}
	}

	/// <summary>
	/// Listeners are notified first. For empires with the sharing trait, the empire's bit is then
	/// cleared from every region and set again on the regions that should carry it.
	/// </summary>
	private void OnCitiesCollectionChanged(City city, CollectionChangeAction action)
	{
		if (this.eiv != null)
		{
			this.eiv(this, new CollectionChangeEventArgs(action, city));
		}
		if (!base.Empire.SimulationObject.Tags.Contains("FactionTraitMadFairiesTheSharing") || this.WorldPositionningService == null || this.WorldPositionningService.World == null || this.WorldPositionningService.World.Regions == null)
		{
			return;
		}
		List<Region> markedRegions = new List<Region>();
		Region[] regions = this.WorldPositionningService.World.Regions;
		foreach (Region region in regions)
		{
			region.EmpireBitsForNeighbourhood &= ~base.Empire.Bits;
			// Without a heat wave, regions holding one of this empire's cities are marked. During
			// a heat wave, all regions are marked if the empire has the heat-wave trait, and none
			// are marked otherwise.
			if (!SimulationGlobal.GlobalTagsContains("HeatWave"))
			{
				if (region.City != null && region.City.Empire == base.Empire)
				{
					// RemoveCity calls this before it clears region.City, so the removed city's
					// region still points to it and is skipped here.
					if (region.City == city && action == CollectionChangeAction.Remove)
					{
						continue;
					}
					region.EmpireBitsForNeighbourhood |= base.Empire.Bits;
					markedRegions.Add(region);
				}
			}
			else if (SimulationGlobal.GlobalTagsContains("HeatWave") && base.Empire.SimulationObject.Tags.Contains("FactionTraitMadFairiesHeatWave"))
			{
				region.EmpireBitsForNeighbourhood |= base.Empire.Bits;
				markedRegions.Add(region);
			}
		}
		// The count is taken before the loop, so neighbours added below are marked but not
		// expanded again, which spreads the bit one ring of regions beyond the owned ones. The
		// Exists check keeps a region from being added twice.
		int count = markedRegions.Count;
		for (int j = 0; j < count; j++)
		{
			Region markedRegion = markedRegions[j];
			if (markedRegion.Borders == null)
			{
				continue;
			}
			for (int k = 0; k < markedRegion.Borders.Length; k++)
			{
				int neighbourRegionIndex = markedRegion.Borders[k].NeighbourRegionIndex;
				if (!markedRegions.Exists((Region match) => match.Index == neighbourRegionIndex))
				{
					Region neighbourRegion = this.WorldPositionningService.World.Regions[neighbourRegionIndex];
					neighbourRegion.EmpireBitsForNeighbourhood |= base.Empire.Bits;
					markedRegions.Add(this.WorldPositionningService.World.Regions[neighbourRegionIndex]);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the neighbourhood bits in the same way as OnCitiesCollectionChanged but with no
	/// removed city to skip. Whatever the trait, it then resets the empire's temples-searched count
	/// for the new season and refreshes the empire.
	/// </summary>
	private void OnSeasonChange(object sender, SeasonChangeEventArgs e)
	{
		if (base.Empire.SimulationObject.Tags.Contains("FactionTraitMadFairiesTheSharing") && this.WorldPositionningService != null && this.WorldPositionningService.World != null && this.WorldPositionningService.World.Regions != null)
		{
			List<Region> markedRegions = new List<Region>();
			Region[] regions = this.WorldPositionningService.World.Regions;
			foreach (Region region in regions)
			{
				region.EmpireBitsForNeighbourhood &= ~base.Empire.Bits;
				if (!SimulationGlobal.GlobalTagsContains("HeatWave"))
				{
					if (region.City != null && region.City.Empire == base.Empire)
					{
						region.EmpireBitsForNeighbourhood |= base.Empire.Bits;
						markedRegions.Add(region);
					}
				}
				else if (SimulationGlobal.GlobalTagsContains("HeatWave") && base.Empire.SimulationObject.Tags.Contains("FactionTraitMadFairiesHeatWave"))
				{
					region.EmpireBitsForNeighbourhood |= base.Empire.Bits;
					markedRegions.Add(region);
				}
			}
			int count = markedRegions.Count;
			for (int j = 0; j < count; j++)
			{
				Region markedRegion = markedRegions[j];
				if (markedRegion.Borders == null)
				{
					continue;
				}
				for (int k = 0; k < markedRegion.Borders.Length; k++)
				{
					int neighbourRegionIndex = markedRegion.Borders[k].NeighbourRegionIndex;
					if (!markedRegions.Exists((Region match) => match.Index == neighbourRegionIndex))
					{
						Region neighbourRegion = this.WorldPositionningService.World.Regions[neighbourRegionIndex];
						neighbourRegion.EmpireBitsForNeighbourhood |= base.Empire.Bits;
						markedRegions.Add(this.WorldPositionningService.World.Regions[neighbourRegionIndex]);
					}
				}
			}
		}
		((SimulationObjectWrapper)base.Empire).SetPropertyBaseValue(SimulationProperties.TemplesSearchedThisSeason, 0f);
		((SimulationObjectWrapper)base.Empire).Refresh(false);
	}

	/// <summary>
	/// Every point of interest in the region gets the region city's base defense point, or 0 when
	/// the region has no city.
	/// </summary>
	private void RefreshDefensiveTowerPower(Region region)
	{
		if (region == null || region.PointOfInterests == null)
		{
			return;
		}
		float motherCityDefensePoint = ((region.City != null) ? region.City.GetPropertyBaseValue(SimulationProperties.CityDefensePoint) : 0f);
		for (int i = 0; i < region.PointOfInterests.Length; i++)
		{
			if (region.PointOfInterests[i] != null)
			{
				region.PointOfInterests[i].SetPropertyBaseValue(SimulationProperties.CityDefensePoint, motherCityDefensePoint);
				region.PointOfInterests[i].Refresh(true);
			}
		}
	}

	/// <summary>
	/// A city still bound to another empire is refused. The binary search on GUID requires cities
	/// to stay sorted by GUID, and a city that is not in the list is only logged.
	/// </summary>
	private void RemoveCity(City city, bool swapping)
	{
		if (city.Empire != null && city.Empire != base.Empire)
		{
			Diagnostics.LogError("The department of the interior was asked to remove a city (guid: {0}, empire: {1}) but it is still bound to another empire.", city.GUID, ((SimulationObjectWrapper)city.Empire).Name);
			return;
		}
		int cityIndex = cities.BinarySearch((City match) => match.GUID.CompareTo(city.GUID));
		if (cityIndex < 0)
		{
			Diagnostics.LogWarning("The department of the interior was asked to remove a city (guid: {0}) but it is not present in its list of cities.", city.GUID);
			return;
		}
		if (city.Hero != null)
		{
			city.SetHero(null);
		}
		// After the list entry is gone, the empire's city count is lowered by one, the main city
		// is cleared if needed and the city is detached from the empire's simulation before
		// listeners are notified.
		cities.RemoveAt(cityIndex);
		((SimulationObjectWrapper)base.Empire).SetPropertyBaseValue(SimulationProperties.NumberOfCities, ((SimulationObjectWrapper)base.Empire).GetPropertyValue(SimulationProperties.NumberOfCities) - 1f);
		if (MainCity == city)
		{
			MainCity = null;
		}
		((SimulationObjectWrapper)base.Empire).RemoveChild(city);
		((SimulationObjectWrapper)base.Empire).Refresh(true);
		OnCitiesCollectionChanged(city, CollectionChangeAction.Remove);
		Region region = WorldPositionningService.GetRegion(city.WorldPosition);
		for (int i = 0; i < region.PointOfInterests.Length; i++)
		{
			string pointOfInterestType;
			// Every point of interest that is not typed as a village, including one with no type
			// entry, is detached from the city. Its owner is cleared if it belongs to this empire
			// and has no creeping node.
			if (!region.PointOfInterests[i].PointOfInterestDefinition.TryGetValue("Type", out pointOfInterestType) || !(pointOfInterestType == "Village"))
			{
				city.RemoveChild(region.PointOfInterests[i]);
				if (region.PointOfInterests[i].Empire == base.Empire && region.PointOfInterests[i].CreepingNodeGUID == GameEntityGUID.Zero)
				{
					region.PointOfInterests[i].Empire = null;
				}
			}
		}
		// Road connections are dropped from the cadaster only when the city is not being swapped;
		// a swap keeps its roads.
		if (!swapping && city.CadastralMap.Roads != null)
		{
			Diagnostics.Assert(GameService != null);
			Diagnostics.Assert(GameService.Game != null);
			ICadasterService cadasterService = GameService.Game.Services.GetService<ICadasterService>();
			if (cadasterService != null)
			{
				cadasterService.Disconnect(city, PathfindingMovementCapacity.All, true);
				cadasterService.RefreshCadasterMap();
			}
			city.CadastralMap.Roads.Clear();
			city.CadastralMap.Roads = null;
		}
		RemoveDistrictDescriptorExploitableResource(city);
		SimulationDescriptor mimicsCityDescriptor;
		if (city.SimulationObject.Tags.Contains(City.MimicsCity) && SimulationDescriptorDatabase.TryGetValue(City.MimicsCity, out mimicsCityDescriptor))
		{
			city.RemoveDescriptor(mimicsCityDescriptor);
		}
		SimulationDescriptor integratedDescriptor;
		if (city.IsIntegrated && SimulationDescriptorDatabase.TryGetValue(City.TagCityStatusIntegrated, out integratedDescriptor))
		{
			city.RemoveDescriptor(integratedDescriptor);
		}
		// region.City is cleared before the towers are refreshed, so they receive a defense point
		// of 0. The city's region and empire are cleared last, after the steps above have used
		// them.
		region.City = null;
		RefreshDefensiveTowerPower(region);
		city.Region = null;
		city.Empire = null;
	}

	/// <summary>
	/// Whether the empire can turn lava into ground: its simulation keeps a stock of lava pool.
	/// </summary>
	public static bool CanPerformLavaformation(Empire empire)
	{
		// Only the presence of the property is tested, not its amount, so a stock of zero still
		// counts.
		return empire.SimulationObject.GetProperty(DepartmentOfTheTreasury.Resources.Lavapool) != null;
	}
}
