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
	private IEnumerator GameClient_Turn_End_ComputeCityPopulation(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			ComputeCityPopulation(cities[i], true);
			VerifyOverallPopulation(cities[i]);
		}
		yield break;
	}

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
			// One best design is used for the whole city. Standard units of an older model are
			// replaced by a new unit built from this design under the same GUID, and their
			// accumulated experience is carried over.
			UnitDesign unitDesign = departmentOfDefense.FindBestUnitDesignAvailableForMilitiaUnits();
			List<Unit> list = new List<Unit>();
			List<float> list2 = new List<float>();
			List<Unit> list3 = new List<Unit>();
			foreach (Unit standardUnit in cities[cityIndex].Militia.StandardUnits)
			{
				if (standardUnit.UnitDesign.Model < unitDesign.Model)
				{
					Unit item = DepartmentOfDefense.CreateUnitByDesign(standardUnit.GUID, unitDesign);
					list2.Add(standardUnit.GetPropertyValue(SimulationProperties.UnitAccumulatedExperience));
					list.Add(item);
					list3.Add(standardUnit);
					continue;
				}
				// Units that are not replaced are fully healed every turn, unless the city is
				// under siege or an earthquake.
				float propertyValue = standardUnit.GetPropertyValue(SimulationProperties.MaximumHealth);
				float propertyBaseValue = standardUnit.GetPropertyBaseValue(SimulationProperties.Health);
				if (propertyBaseValue < propertyValue)
				{
					standardUnit.SetPropertyBaseValue(SimulationProperties.Health, propertyValue);
				}
			}
			if (list == null || list.Count <= 0 || list3.Count <= 0)
			{
				continue;
			}
			// The old units are unregistered and disposed first, because each replacement reuses
			// the same GUID and is registered right after.
			for (int i = list3.Count - 1; i >= 0; i--)
			{
				Unit unit = list3[i];
				cities[cityIndex].Militia.RemoveUnit(unit);
				GameEntityRepositoryService.Unregister(unit.GUID);
				unit.Dispose();
			}
			list3.Clear();
			for (int j = 0; j < list.Count; j++)
			{
				cities[cityIndex].Militia.AddUnit(list[j]);
				((IRepositoryService<IGameEntity>)GameEntityRepositoryService).Register(list[j]);
				// Each experience value is matched to its new unit by index, since list and list2
				// are filled in step.
				list[j].GainXp(list2[j], false, true);
			}
		}
	}

	private IEnumerator GameClientState_Turn_Begin_UpdateOwnership(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			ComputeOwnership(cities[i]);
		}
		yield break;
	}

	private IEnumerator GameClient_Turn_End_ComputeCityDefensePoint(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			UpdateSiegeAtEndTurn(cities[i]);
			GameClient_TurnEnd_UpdateEarthquakeDamage(cities[i]);
		}
		yield break;
	}

	private IEnumerator GameClient_Turn_End_ComputeRoundUpProgress(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			int num = (int)cities[i].GetPropertyBaseValue(SimulationProperties.RoundUpProgress);
			// A negative RoundUpProgress means no round-up is running, so the countdown only
			// advances from 0 upward.
			if (num >= 0)
			{
				cities[i].SetPropertyBaseValue(SimulationProperties.RoundUpProgress, num + 1);
			}
		}
		yield break;
	}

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
			// Progress 0 never triggers a round-up, even when the activation turn is 0 or less.
			if (progress > 0 && progress >= roundUpTurnToActivate)
			{
				departmentOfIntelligence.ExecuteRoundUp(cities[i]);
			}
		}
		yield break;
	}

	private IEnumerator GameClientState_Turn_End_PopulationBuyoutCooldown(string context, string name)
	{
		float propertyValue = ((SimulationObjectWrapper)base.Empire).GetPropertyValue(SimulationProperties.PopulationBuyoutCooldown);
		// The cooldown counts down by one per turn and stops at zero.
		if (propertyValue > 0f)
		{
			propertyValue -= 1f;
			((SimulationObjectWrapper)base.Empire).SetPropertyBaseValue(SimulationProperties.PopulationBuyoutCooldown, propertyValue);
		}
		yield break;
	}

	private IEnumerator GameClientState_Turn_End_UnitExperiencePerTurnGain(string context, string name)
	{
		for (int i = 0; i < cities.Count; i++)
		{
			foreach (Unit unit in cities[i].Units)
			{
				float propertyValue = unit.GetPropertyValue(SimulationProperties.UnitExperienceGainPerTurn);
				unit.GainXp(propertyValue, false, true);
			}
			foreach (Unit unit2 in cities[i].Militia.Units)
			{
				float propertyValue2 = unit2.GetPropertyValue(SimulationProperties.UnitExperienceGainPerTurn);
				unit2.GainXp(propertyValue2, false, true);
			}
		}
		for (int j = 0; j < OccupiedFortresses.Count; j++)
		{
			if (OccupiedFortresses[j] == null)
			{
				continue;
			}
			foreach (Unit unit3 in OccupiedFortresses[j].Units)
			{
				if (unit3 != null)
				{
					float propertyValue3 = unit3.GetPropertyValue(SimulationProperties.UnitExperienceGainPerTurn);
					unit3.GainXp(propertyValue3, false, true);
				}
			}
		}
		yield break;
	}

	private IEnumerator GameClientState_Turn_End_UnitHealthPerTurnGain(string context, string name)
	{
		DepartmentOfDefense defense = base.Empire.GetAgency<DepartmentOfDefense>();
		for (int i = 0; i < cities.Count; i++)
		{
			float propertyValue = cities[i].GetPropertyValue(SimulationProperties.InGarrisonRegenModifier);
			int pacifiedVillageCount = Mathf.FloorToInt(cities[i].GetPropertyValue(SimulationProperties.NumberOfRebuildPacifiedVillage));
			// Camp units heal even while the city is besieged or shaken by an earthquake. Garrison
			// units do not.
			if (cities[i].Camp != null)
			{
				foreach (Unit unit in cities[i].Camp.Units)
				{
					DepartmentOfDefense.RegenUnit(unit, propertyValue, pacifiedVillageCount);
				}
				cities[i].Camp.Refresh(false);
			}
			if (cities[i].BesiegingEmpire != null || cities[i].IsUnderEarthquake)
			{
				continue;
			}
			foreach (Unit unit2 in cities[i].Units)
			{
				DepartmentOfDefense.RegenUnit(unit2, propertyValue, pacifiedVillageCount);
			}
			cities[i].Refresh(false);
			defense.CleanGarrisonAfterEncounter(cities[i]);
		}
		yield break;
	}

	private IEnumerator GameServerState_Turn_Begin_DestroyRazedCities(string context, string name)
	{
		City[] array = Cities.ToArray();
		for (int i = 0; i < array.Length; i++)
		{
			if (!array[i].SimulationObject.Tags.Contains(City.TagCityStatusRazed))
			{
				continue;
			}
			if (array[i].TurnWhenToProceedWithRazing > (GameService.Game as Game).Turn)
			{
				continue;
			}
			if (array[i].StandardUnits.Count > 0)
			{
				GameEntityGUID[] guids = array[i].StandardUnits.Select((Unit unit) => unit.GUID).ToArray();
				int maximumNumberOfUnitsPerArmy = (int)((SimulationObjectWrapper)base.Empire).GetPropertyValue(SimulationProperties.ArmyUnitSlot);
				// With no army slots a batch could never hold a unit, so this city is skipped this
				// turn, both its evacuation and its destruction.
				if (maximumNumberOfUnitsPerArmy <= 0)
				{
					Diagnostics.LogWarning("The maximum number Of units per army doesn't allow for transfer.");
					continue;
				}
				WorldArea listEnclosingWorldArea = new WorldArea(new WorldPosition[] { array[i].WorldPosition });
				// The index and the area are kept across batches, so each new army is looked for
				// on tiles not yet tried and two batches never get the same tile.
				int index = 0;
				// The search area starts at the city tile and may grow only once. When every tile
				// of the grown area has been tried, the search stops with no position.
				int maximumNumberOfGrowths = 1;
				int startIndex = 0;
				while (startIndex < guids.Length)
				{
					int num = guids.Length - startIndex;
					if (num > maximumNumberOfUnitsPerArmy)
					{
						num = maximumNumberOfUnitsPerArmy;
					}
					// worldPosition2 holds the first tile in the city's region that is passable
					// and reachable from the city but not a legal stopping point. It is used only
					// when no proper stopping tile is found.
					WorldPosition worldPosition = WorldPosition.Invalid;
					WorldPosition worldPosition2 = WorldPosition.Invalid;
					bool flag = false;
					IGameService gameService = Cyrotor.Unity.Framework.Services.GetService<IGameService>();
					Diagnostics.Assert(gameService != null);
					IPathfindingService pathfindingService = gameService.Game.Services.GetService<IPathfindingService>();
					IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
					Game game = gameService.Game as Game;
					GridMap<Army> army = ((game == null) ? null : (game.World.Atlas.GetMap((string)WorldAtlas.Maps.Armies) as GridMap<Army>));
					do
					{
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
						flag = worldPosition.IsValid;
						if (flag && army != null)
						{
							// A tile that already has an army is skipped, which also keeps new
							// armies from landing on one another.
							Army value = army.GetValue(worldPosition);
							if (value != null)
							{
								flag = false;
								continue;
							}
						}
						if (array[i].Region != worldPositionningService.GetRegion(worldPosition))
						{
							flag = false;
						}
						else if (flag && pathfindingService != null)
						{
							bool num2 = pathfindingService.IsTileStopableAndPassable(worldPosition, PathfindingMovementCapacity.Ground, PathfindingFlags.IgnoreFogOfWar);
							bool flag2 = pathfindingService.IsTransitionPassable(array[i].WorldPosition, worldPosition, PathfindingMovementCapacity.Ground, PathfindingFlags.None);
							// The city tile itself needs no transition check, only that units can
							// stop on it.
							if (!num2 || (array[i].WorldPosition != worldPosition && !flag2))
							{
								flag = false;
								if (!worldPosition2.IsValid && pathfindingService.IsTilePassable(worldPosition, PathfindingMovementCapacity.Ground, PathfindingFlags.IgnoreFogOfWar) && pathfindingService.IsTransitionPassable(array[i].WorldPosition, worldPosition, PathfindingMovementCapacity.Ground, PathfindingFlags.None))
								{
									worldPosition2 = worldPosition;
								}
							}
						}
					}
					while (!flag);
					// The loop also ends with flag false when the area runs out, so worldPosition
					// is reset to Invalid in that case.
					if (!flag)
					{
						worldPosition = WorldPosition.Invalid;
					}
					if (!worldPosition.IsValid && worldPosition2.IsValid)
					{
						worldPosition = worldPosition2;
					}
					if (worldPosition.IsValid)
					{
						GameEntityGUID[] array2 = new GameEntityGUID[num];
						Array.Copy(guids, startIndex, array2, 0, num);
						OrderTransferGarrisonToNewArmy order = new OrderTransferGarrisonToNewArmy(base.Empire.Index, array[i].GUID, array2, worldPosition, StaticString.Empty, false, true, true);
						((Empire)base.Empire).PlayerControllers.Server.PostOrder(order);
						startIndex += num;
						continue;
					}
					// If no tile is left for a batch, the rest of the units are not transferred,
					// but the city is still destroyed below.
					break;
				}
			}
			OrderDestroyCity order2 = new OrderDestroyCity(base.Empire.Index, array[i].GUID, array[i].ShouldRazeRegionBuildingWithSelf, array[i].ShouldInjureSpyOnRaze, -1);
			((Empire)base.Empire).PlayerControllers.Server.PostOrder(order2);
			// Yield once per razed city so each destruction is spread over separate frames.
			yield return null;
		}
	}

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

	private float GetGrowthLimit(float population)
	{
		return ComputeGrowthLimit(((SimulationObjectWrapper)base.Empire).SimulationObject, population);
	}

	/// <summary>
	/// Moves one step of 'modifier' into or out of the specialised population with the highest
	/// value; ties go to the lower Priority. A slot is skipped if it is negative, if the change
	/// would make it negative, or if a positive change would go past efficencyLimit. Example: with
	/// values 3 and 5, a limit of 5 and a modifier of +1, the 5 is tried first and refused, so the
	/// 3 becomes 4.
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
		// The list and its values have not changed since the first pass, so this second pass
		// checks the same slots in the same order.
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

	private void OnCitiesCollectionChanged(City city, CollectionChangeAction action)
	{
		if (this.eiv != null)
		{
			this.eiv(this, new CollectionChangeEventArgs(action, city));
		}
		// Neighbourhood bits are only kept for empires with the sharing trait. First this empire's
		// bit is cleared on every region, then set again on the regions it owns.
		if (!base.Empire.SimulationObject.Tags.Contains("FactionTraitMadFairiesTheSharing") || this.WorldPositionningService == null || this.WorldPositionningService.World == null || this.WorldPositionningService.World.Regions == null)
		{
			return;
		}
		List<Region> list = new List<Region>();
		Region[] regions = this.WorldPositionningService.World.Regions;
		foreach (Region region in regions)
		{
			region.EmpireBitsForNeighbourhood &= ~base.Empire.Bits;
			if (!SimulationGlobal.GlobalTagsContains("HeatWave"))
			{
				if (region.City != null && region.City.Empire == base.Empire)
				{
					// A city that is being removed may still point at its region at this point, so
					// it is left out of the owned regions here.
					if (region.City == city && action == CollectionChangeAction.Remove)
					{
						continue;
					}
					region.EmpireBitsForNeighbourhood |= base.Empire.Bits;
					list.Add(region);
				}
			}
			else if (SimulationGlobal.GlobalTagsContains("HeatWave") && base.Empire.SimulationObject.Tags.Contains("FactionTraitMadFairiesHeatWave"))
			{
				region.EmpireBitsForNeighbourhood |= base.Empire.Bits;
				list.Add(region);
			}
		}
		// Only the regions marked directly have their neighbours expanded. Neighbours added later
		// sit past 'count', so the spread is a single ring.
		int count = list.Count;
		for (int j = 0; j < count; j++)
		{
			Region region2 = list[j];
			if (region2.Borders == null)
			{
				continue;
			}
			for (int k = 0; k < region2.Borders.Length; k++)
			{
				int neighbourRegionIndex = region2.Borders[k].NeighbourRegionIndex;
				if (!list.Exists((Region match) => match.Index == neighbourRegionIndex))
				{
					Region region3 = this.WorldPositionningService.World.Regions[neighbourRegionIndex];
					region3.EmpireBitsForNeighbourhood |= base.Empire.Bits;
					list.Add(this.WorldPositionningService.World.Regions[neighbourRegionIndex]);
				}
			}
		}
	}

	/// <summary>
	/// Same neighbourhood rebuild as on a city change, but with no city left out. Season-based
	/// searching of temples is reset for every empire.
	/// </summary>
	private void OnSeasonChange(object sender, SeasonChangeEventArgs e)
	{
		if (base.Empire.SimulationObject.Tags.Contains("FactionTraitMadFairiesTheSharing") && this.WorldPositionningService != null && this.WorldPositionningService.World != null && this.WorldPositionningService.World.Regions != null)
		{
			List<Region> list = new List<Region>();
			Region[] regions = this.WorldPositionningService.World.Regions;
			foreach (Region region in regions)
			{
				region.EmpireBitsForNeighbourhood &= ~base.Empire.Bits;
				if (!SimulationGlobal.GlobalTagsContains("HeatWave"))
				{
					if (region.City != null && region.City.Empire == base.Empire)
					{
						region.EmpireBitsForNeighbourhood |= base.Empire.Bits;
						list.Add(region);
					}
				}
				else if (SimulationGlobal.GlobalTagsContains("HeatWave") && base.Empire.SimulationObject.Tags.Contains("FactionTraitMadFairiesHeatWave"))
				{
					region.EmpireBitsForNeighbourhood |= base.Empire.Bits;
					list.Add(region);
				}
			}
			int count = list.Count;
			for (int j = 0; j < count; j++)
			{
				Region region2 = list[j];
				if (region2.Borders == null)
				{
					continue;
				}
				for (int k = 0; k < region2.Borders.Length; k++)
				{
					int neighbourRegionIndex = region2.Borders[k].NeighbourRegionIndex;
					if (!list.Exists((Region match) => match.Index == neighbourRegionIndex))
					{
						Region region3 = this.WorldPositionningService.World.Regions[neighbourRegionIndex];
						region3.EmpireBitsForNeighbourhood |= base.Empire.Bits;
						list.Add(this.WorldPositionningService.World.Regions[neighbourRegionIndex]);
					}
				}
			}
		}
		((SimulationObjectWrapper)base.Empire).SetPropertyBaseValue(SimulationProperties.TemplesSearchedThisSeason, 0f);
		((SimulationObjectWrapper)base.Empire).Refresh(false);
	}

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
	/// The city list is sorted by GUID, so the binary search relies on that order being kept. When
	/// 'swapping' is true, the road network is left connected.
	/// </summary>
	private void RemoveCity(City city, bool swapping)
	{
		// A city still bound to another empire belongs to that empire's bookkeeping, so it is left
		// alone.
		if (city.Empire != null && city.Empire != base.Empire)
		{
			Diagnostics.LogError("The department of the interior was asked to remove a city (guid: {0}, empire: {1}) but it is still bound to another empire.", city.GUID, ((SimulationObjectWrapper)city.Empire).Name);
			return;
		}
		int num = cities.BinarySearch((City match) => match.GUID.CompareTo(city.GUID));
		if (num < 0)
		{
			Diagnostics.LogWarning("The department of the interior was asked to remove a city (guid: {0}) but it is not present in its list of cities.", city.GUID);
			return;
		}
		if (city.Hero != null)
		{
			city.SetHero(null);
		}
		cities.RemoveAt(num);
		((SimulationObjectWrapper)base.Empire).SetPropertyBaseValue(SimulationProperties.NumberOfCities, ((SimulationObjectWrapper)base.Empire).GetPropertyValue(SimulationProperties.NumberOfCities) - 1f);
		if (MainCity == city)
		{
			MainCity = null;
		}
		((SimulationObjectWrapper)base.Empire).RemoveChild(city);
		((SimulationObjectWrapper)base.Empire).Refresh(true);
		// This runs before region.City is cleared, which is why the neighbourhood rebuild must
		// exclude this city itself.
		OnCitiesCollectionChanged(city, CollectionChangeAction.Remove);
		Region region = WorldPositionningService.GetRegion(city.WorldPosition);
		for (int i = 0; i < region.PointOfInterests.Length; i++)
		{
			string value;
			// Villages stay attached to the city. Other points of interest are released, and lose
			// this owner unless a creeping node holds them.
			if (!region.PointOfInterests[i].PointOfInterestDefinition.TryGetValue("Type", out value) || !(value == "Village"))
			{
				city.RemoveChild(region.PointOfInterests[i]);
				if (region.PointOfInterests[i].Empire == base.Empire && region.PointOfInterests[i].CreepingNodeGUID == GameEntityGUID.Zero)
				{
					region.PointOfInterests[i].Empire = null;
				}
			}
		}
		if (!swapping && city.CadastralMap.Roads != null)
		{
			Diagnostics.Assert(GameService != null);
			Diagnostics.Assert(GameService.Game != null);
			ICadasterService service = GameService.Game.Services.GetService<ICadasterService>();
			if (service != null)
			{
				service.Disconnect(city, PathfindingMovementCapacity.All, true);
				service.RefreshCadasterMap();
			}
			city.CadastralMap.Roads.Clear();
			city.CadastralMap.Roads = null;
		}
		RemoveDistrictDescriptorExploitableResource(city);
		SimulationDescriptor value2;
		if (city.SimulationObject.Tags.Contains(City.MimicsCity) && SimulationDescriptorDatabase.TryGetValue(City.MimicsCity, out value2))
		{
			city.RemoveDescriptor(value2);
		}
		SimulationDescriptor value3;
		if (city.IsIntegrated && SimulationDescriptorDatabase.TryGetValue(City.TagCityStatusIntegrated, out value3))
		{
			city.RemoveDescriptor(value3);
		}
		// The region is cleared before the tower refresh, so its towers drop to a defence of 0.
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
		return empire.SimulationObject.GetProperty(DepartmentOfTheTreasury.Resources.Lavapool) != null;
	}
}
