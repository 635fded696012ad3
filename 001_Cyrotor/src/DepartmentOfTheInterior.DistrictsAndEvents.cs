/*
 * Keeps a city's districts, point-of-interest improvements, exploitable-resource marks and militia
 * up to date, and reacts to events for cities. UpdateDistrictLevel spreads level changes across
 * neighbouring districts through a queue. The point-of-interest updates swap affinity descriptors,
 * then upgrade or build improvements. Events reach handlers through the eventHandlers dictionary,
 * which RegisterEventHandlers must fill first. MilitiaUpdateIterator stamps
 * TurnWhenMilitiaWasLastUpdated so militia change at most once per turn. Militia changes and city
 * removal are posted as orders to the empire's server controller rather than applied here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using UnityEngine;

public partial class DepartmentOfTheInterior : Agency, IXmlSerializable
{
	[Flags]
	public enum BesiegingSeafaringArmyStatus
	{
		CityDefensePointLossPerTurn
	}

	/// <summary>
	/// Pairs a property name and a per-population net property name with a value and a priority.
	/// PerPopulationValue is not set by the constructor.
	/// </summary>
	private class SpecializedPopulation
	{
		public StaticString PropertyName { get; set; }

		public StaticString PerPopulationNetPropertyName { get; set; }

		public float Value { get; set; }

		public float PerPopulationValue { get; set; }

		public int Priority { get; set; }

		public SpecializedPopulation(StaticString propertyName, StaticString perPopulationNetPropertyName, int priority, float value = 0f)
		{
			PropertyName = propertyName;
			PerPopulationNetPropertyName = perPopulationNetPropertyName;
			Value = value;
			Priority = priority;
		}
	}

	/// <summary>
	/// Enumerator that does all its work in the first MoveNext and yields nothing. Its fields hold
	/// that single pass's loop variables and orders, and department must be set before MoveNext
	/// runs.
	/// </summary>
	private sealed class MilitiaUpdateIterator : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal IGameService gameService;

		internal Game game;

		internal int cityIndex;

		internal float recoverRatio;

		internal int currentUnitCount;

		internal int maximumUnitCount;

		internal int targetUnitCount;

		internal int unitsToCreateCount;

		internal GameEntityGUID[] createdUnitGUIDs;

		internal int createdUnitIndex;

		internal OrderCreateMilitiaUnits orderCreateMilitiaUnits;

		internal Unit[] standardUnits;

		internal int unitsToDestroyCount;

		internal GameEntityGUID[] destroyedUnitGUIDs;

		internal int destroyedUnitIndex;

		internal OrderDestroyMilitiaUnits orderDestroyMilitiaUnits;

		/// <summary>
		/// 0 means not yet run. MoveNext and Dispose set it to -1, so only the first MoveNext does
		/// any work.
		/// </summary>
		internal int state;

		internal object current;

		internal DepartmentOfTheInterior department;

		object IEnumerator<object>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return current;
			}
		}

		public bool MoveNext()
		{
			int currentState = state;
			state = -1;
			if (currentState == 0)
			{
				gameService = Services.GetService<IGameService>();
				Diagnostics.Assert(gameService != null);
				Diagnostics.Assert(gameService.Game != null);
				game = (gameService.Game as Game);
				// Skipped for non-major empires, when there is no Game, and when militia were
				// already updated this turn. The stamp written after the loop makes a second call
				// in the same turn do nothing.
				if (department.Empire is MajorEmpire && game != null && department.TurnWhenMilitiaWasLastUpdated < game.Turn)
				{
					cityIndex = 0;
					while (cityIndex < department.cities.Count)
					{
						// Militia are left alone in cities that are besieged, under earthquake,
						// infected or razed, or that have no militia.
						if (department.cities[cityIndex].BesiegingEmpire == null && !department.cities[cityIndex].IsUnderEarthquake && !department.cities[cityIndex].IsInfected && department.cities[cityIndex].Militia != null && !department.cities[cityIndex].SimulationObject.Tags.Contains(City.TagCityStatusRazed))
						{
							recoverRatio = 1f;
							// Without a curve the target is full strength. With one, the ratio
							// follows this empire's ownership value for the city.
							if (MilitiaRecoverByOwnershipCurve != null)
							{
								recoverRatio = MilitiaRecoverByOwnershipCurve.Evaluate(department.cities[cityIndex].Ownership[department.Empire.Index]);
							}
							currentUnitCount = department.cities[cityIndex].Militia.UnitsCount;
							maximumUnitCount = (int)department.cities[cityIndex].Militia.GetPropertyValue(SimulationProperties.MaximumUnitSlotCount);
							// The product is truncated: 6 slots give 3 at ratio 0.5, and 5 at
							// ratio 0.9 (5.4 rounded down).
							targetUnitCount = (int)((float)maximumUnitCount * recoverRatio);
							if (currentUnitCount < targetUnitCount)
							{
								// At most 10 units are requested per city per update. For example,
								// a target of 14 with 2 present asks for 10, and the rest waits
								// for a later turn.
								unitsToCreateCount = Math.Min(targetUnitCount - currentUnitCount, 10);
								createdUnitGUIDs = new GameEntityGUID[unitsToCreateCount];
								createdUnitIndex = 0;
								while (createdUnitIndex < createdUnitGUIDs.Length)
								{
									createdUnitGUIDs[createdUnitIndex] = department.GameEntityRepositoryService.GenerateGUID();
									createdUnitIndex++;
								}
								orderCreateMilitiaUnits = new OrderCreateMilitiaUnits(department.Empire.Index)
								{
									CityGameEntityGUID = department.cities[cityIndex].GUID,
									GameEntityGUIDs = createdUnitGUIDs
								};
								(department.Empire as MajorEmpire).PlayerControllers.Server.PostOrder(orderCreateMilitiaUnits);
							}
							if (targetUnitCount < currentUnitCount)
							{
								standardUnits = department.cities[cityIndex].Militia.StandardUnitsAsArray;
								// Only standard units are removed, so the count is capped by how
								// many exist. A militia with fewer standard units than its excess
								// shrinks only partly.
								unitsToDestroyCount = Math.Min(currentUnitCount - targetUnitCount, standardUnits.Length);
								destroyedUnitGUIDs = new GameEntityGUID[unitsToDestroyCount];
								destroyedUnitIndex = 0;
								while (destroyedUnitIndex < destroyedUnitGUIDs.Length)
								{
									// Units are taken from the end of the array: with 5 standard
									// units and 2 to destroy, indices 4 and 3 are chosen.
									destroyedUnitGUIDs[destroyedUnitIndex] = standardUnits[standardUnits.Length - destroyedUnitIndex - 1].GUID;
									destroyedUnitIndex++;
								}
								orderDestroyMilitiaUnits = new OrderDestroyMilitiaUnits(department.Empire.Index)
								{
									CityGameEntityGUID = department.cities[cityIndex].GUID,
									GameEntityGUIDs = destroyedUnitGUIDs
								};
								(department.Empire as MajorEmpire).PlayerControllers.Server.PostOrder(orderDestroyMilitiaUnits);
							}
						}
						cityIndex++;
					}
					department.TurnWhenMilitiaWasLastUpdated = game.Turn;
				}
			}
			// Always false, so iteration ends after one step and Current stays null.
			return false;
		}

		[System.Diagnostics.DebuggerHidden]
		public void Dispose()
		{
			state = -1;
		}

		[System.Diagnostics.DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	private delegate void EventHandler(Cyrotor.Unity.Event.Event raisedEvent);

	/// <summary>
	/// Recomputes district levels outward from lastChangedDistrict. Each dequeued non-exploitation
	/// district counts its hex neighbours in the city and takes a level from how many reach each
	/// level. When its level changes, its neighbours are queued for the same check.
	/// </summary>
	private void UpdateDistrictLevel(City city, District lastChangedDistrict)
	{
		Queue<District> districtsToUpdate = new Queue<District>(8);
		districtsToUpdate.Enqueue(lastChangedDistrict);
		// The computed level is 0 or more, so -1 forces this district to be re-leveled and its
		// neighbours queued. An exploitation district is skipped instead, and nothing else
		// changes.
		lastChangedDistrict.SetLevel(-1, true);
		int maximumDistrictLevel = (int)city.GetPropertyValue(SimulationProperties.MaximumDistrictLevel);
		int numberOfOrientations = 6;
		List<District> neighbourDistricts = new List<District>(7);
		List<int> neighbourCountByLevel = new List<int>();
		while (districtsToUpdate.Count > 0)
		{
			District district = districtsToUpdate.Dequeue();
			if (district == null || district.Type == DistrictType.Exploitation)
			{
				continue;
			}
			int numberOfExtensionAround = 0;
			neighbourCountByLevel.Clear();
			for (int orientation = 0; orientation < numberOfOrientations; orientation++)
			{
				WorldPosition neighbourPosition = WorldPositionningService.GetNeighbourTile(district.WorldPosition, (WorldOrientation)orientation, 1);
				District neighbour = city.Districts.FirstOrDefault((District candidate) => candidate.WorldPosition == neighbourPosition);
				if (neighbour == null || neighbour.Type == DistrictType.Exploitation)
				{
					continue;
				}
				neighbourDistricts.Add(neighbour);
				// neighbourCountByLevel[k] ends up as the number of neighbours at level k or
				// higher.
				while (neighbourCountByLevel.Count < neighbour.Level + 1)
				{
					neighbourCountByLevel.Add(0);
				}
				for (int level = 0; level < neighbour.Level + 1; level++)
				{
					neighbourCountByLevel[level]++;
				}
				numberOfExtensionAround++;
			}
			district.SetPropertyBaseValue(SimulationProperties.NumberOfExtensionAround, (float)numberOfExtensionAround);
			int newLevel = 0;
			// The level is how many consecutive levels from 0 have at least
			// MinimumNumberOfExtensionNeighbourForLevelUp neighbours. For example, neighbours at
			// 0, 1, 1, 2 with a minimum of 2 give counts 4, 3, 1 and level 2, before the cap.
			while (newLevel < neighbourCountByLevel.Count && neighbourCountByLevel[newLevel] >= MinimumNumberOfExtensionNeighbourForLevelUp)
			{
				newLevel++;
			}
			newLevel = Mathf.Min(newLevel, maximumDistrictLevel);
			if (district.Level != newLevel)
			{
				StaticString descriptorName = "DistrictLevel" + newLevel;
				SimulationDescriptor levelDescriptor;
				// The descriptor is added only if the district lacks a tag of that name and the
				// database has it. The level is set either way.
				if (!district.SimulationObject.Tags.Contains(descriptorName) && SimulationDescriptorDatabase.TryGetValue(descriptorName, out levelDescriptor))
				{
					district.AddDescriptor(levelDescriptor, true);
				}
				district.SetLevel(newLevel, false);
				// Only neighbours of a changed district are queued, never twice at once, so
				// propagation stops where levels settle.
				for (int i = 0; i < neighbourDistricts.Count; i++)
				{
					if (!districtsToUpdate.Contains(neighbourDistricts[i]))
					{
						districtsToUpdate.Enqueue(neighbourDistricts[i]);
					}
				}
			}
			neighbourDistricts.Clear();
		}
	}

	/// <summary>
	/// Runs the per-point update for every point of interest in the city's region.
	/// </summary>
	private void UpdatePointOfInterestImprovement(City city)
	{
		for (int i = 0; i < city.Region.PointOfInterests.Length; i++)
		{
			PointOfInterest pointOfInterest = city.Region.PointOfInterests[i];
			UpdatePointOfInterestImprovement(city, pointOfInterest);
		}
	}

	/// <summary>
	/// An existing improvement first gets this empire's affinity mapping swapped in, even when the
	/// point is not visible. A visible point with an improvement is rebuilt when
	/// GetBestImprovementDefinition names a different one. A visible point without one gets a free
	/// improvement when a non-exploitation district of the city stands on its tile.
	/// </summary>
	private void UpdatePointOfInterestImprovement(City city, PointOfInterest pointOfInterest)
	{
		List<StaticString> movedPointOfInterestImprovement = new List<StaticString>();
		Empire empire = (base.Empire as Empire);
		SimulationDescriptor valueOrDefault = SimulationDescriptorDatabase.GetValue(empire.Faction.AffinityMapping);
		Diagnostics.Assert(valueOrDefault != null);
		if (pointOfInterest.PointOfInterestImprovement != null)
		{
			pointOfInterest.SwapDescriptor(valueOrDefault);
		}
		if (!IsPointOfInterestVisible(base.Empire, pointOfInterest))
		{
			return;
		}
		if (pointOfInterest.PointOfInterestImprovement != null)
		{
			PointOfInterestImprovementDefinition pointOfInterestImprovementDefinition = GetBestImprovementDefinition(city, pointOfInterest, pointOfInterest.PointOfInterestImprovement as PointOfInterestImprovementDefinition, movedPointOfInterestImprovement);
			if (pointOfInterestImprovementDefinition != null && pointOfInterestImprovementDefinition.Name != pointOfInterest.PointOfInterestImprovement.Name)
			{
				BuildPointOfInterestImprovement(city, pointOfInterest, pointOfInterestImprovementDefinition);
			}
			return;
		}
		for (int i = 0; i < city.Districts.Count; i++)
		{
			if (city.Districts[i].WorldPosition == pointOfInterest.WorldPosition && city.Districts[i].Type != DistrictType.Exploitation)
			{
				BuildFreePointOfInterestImprovement(city, pointOfInterest.WorldPosition);
			}
		}
	}

	/// <summary>
	/// Camp variant that walks the camp's city region with the same swap-then-upgrade steps. It
	/// builds a free improvement only on the point under the camp, and one moved-improvement list
	/// is shared across the pass.
	/// </summary>
	private void UpdatePointOfInterestImprovement(Camp camp)
	{
		City city = camp.City;
		List<StaticString> movedPointOfInterestImprovement = new List<StaticString>();
		Empire empire = (base.Empire as Empire);
		SimulationDescriptor valueOrDefault = SimulationDescriptorDatabase.GetValue(empire.Faction.AffinityMapping);
		Diagnostics.Assert(valueOrDefault != null);
		for (int i = 0; i < city.Region.PointOfInterests.Length; i++)
		{
			PointOfInterest pointOfInterest = city.Region.PointOfInterests[i];
			if (pointOfInterest.PointOfInterestImprovement != null)
			{
				pointOfInterest.SwapDescriptor(valueOrDefault);
			}
			if (!IsPointOfInterestVisible(base.Empire, pointOfInterest))
			{
				continue;
			}
			if (pointOfInterest.PointOfInterestImprovement != null)
			{
				PointOfInterestImprovementDefinition pointOfInterestImprovementDefinition = GetBestImprovementDefinition(camp, pointOfInterest, pointOfInterest.PointOfInterestImprovement as PointOfInterestImprovementDefinition, movedPointOfInterestImprovement);
				if (pointOfInterestImprovementDefinition != null && pointOfInterestImprovementDefinition.Name != pointOfInterest.PointOfInterestImprovement.Name)
				{
					BuildPointOfInterestImprovement(city, pointOfInterest, pointOfInterestImprovementDefinition);
				}
			}
			else if (camp.WorldPosition == pointOfInterest.WorldPosition)
			{
				BuildFreePointOfInterestImprovement(city, pointOfInterest.WorldPosition);
			}
		}
	}

	/// <summary>
	/// Collects the template names unlocked by visible, researched technologies. It then marks the
	/// district on each matching resource deposit with the DistrictExploitableResource descriptor.
	/// </summary>
	private void AddDistrictDescriptorExploitableResource(City city)
	{
		List<StaticString> list = new List<StaticString>();
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(false);
		DepartmentOfScience.ConstructibleElement[] values = database.GetValues();
		for (int i = 0; i < values.Length; i++)
		{
			TechnologyDefinition technologyDefinition = values[i] as TechnologyDefinition;
			if (technologyDefinition != null && technologyDefinition.Visibility == TechnologyDefinitionVisibility.Visible && departmentOfScience.GetTechnologyState(technologyDefinition) == DepartmentOfScience.ConstructibleElement.State.Researched)
			{
				List<ConstructibleElement> unlocksByTechnology = values[i].GetUnlocksByTechnology();
				if (unlocksByTechnology == null || unlocksByTechnology.Count <= 0)
				{
					continue;
				}
				for (int j = 0; j < unlocksByTechnology.Count; j++)
				{
					PointOfInterestImprovementDefinition pointOfInterestImprovementDefinition = unlocksByTechnology[j] as PointOfInterestImprovementDefinition;
					if (pointOfInterestImprovementDefinition != null)
					{
						list.Add(pointOfInterestImprovementDefinition.PointOfInterestTemplateName);
					}
				}
			}
		}
		for (int k = 0; k < city.Region.PointOfInterests.Length; k++)
		{
			PointOfInterest pointOfInterest = city.Region.PointOfInterests[k];
			if (!pointOfInterest.IsResourceDeposit() || !list.Contains(pointOfInterest.PointOfInterestDefinition.PointOfInterestTemplateName))
			{
				continue;
			}
			for (int l = 0; l < city.Districts.Count; l++)
			{
				District district = city.Districts[l];
				if (district.WorldPosition == pointOfInterest.WorldPosition && !district.SimulationObject.Tags.Contains("DistrictExploitableResource") && SimulationDescriptorDatabase.TryGetValue("DistrictExploitableResource", out var value))
				{
					district.AddDescriptor(value, false);
					// Stops at the first untagged district on the deposit's tile, so each deposit
					// adds at most one descriptor per call.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Removes DistrictExploitableResource from every district of the city that carries the tag,
	/// whatever its tile.
	/// </summary>
	private void RemoveDistrictDescriptorExploitableResource(City city)
	{
		for (int i = 0; i < city.Districts.Count; i++)
		{
			District district = city.Districts[i];
			if (district.SimulationObject.Tags.Contains("DistrictExploitableResource") && SimulationDescriptorDatabase.TryGetValue("DistrictExploitableResource", out var value))
			{
				district.RemoveDescriptor(value);
			}
		}
	}

	/// <summary>
	/// Calls the handler registered for the event's name. Events with no handler, and all events
	/// before RegisterEventHandlers runs, are ignored.
	/// </summary>
	private void EventService_EventRaise(object sender, EventRaiseEventArgs e)
	{
		if (eventHandlers != null && e.RaisedEvent != null && eventHandlers.TryGetValue(e.RaisedEvent.EventName, out var value))
		{
			value(e.RaisedEvent);
		}
	}

	/// <summary>
	/// Replaces any earlier dictionary. Dictionary.Add throws if one name is registered twice.
	/// </summary>
	private void RegisterEventHandlers()
	{
		eventHandlers = new Dictionary<StaticString, EventHandler>();
		eventHandlers.Add(EventFactionIntegrated.Name, OnEventFactionIntegrated);
	}

	/// <summary>
	/// When this empire integrates a faction, each infected city whose last non-infected owner
	/// shared that faction's affinity gets the integrated-city descriptor.
	/// </summary>
	private void OnEventFactionIntegrated(Cyrotor.Unity.Event.Event eventRaised)
	{
		EventFactionIntegrated eventFactionIntegrated = eventRaised as EventFactionIntegrated;
		if (eventFactionIntegrated == null || eventFactionIntegrated.Empire != base.Empire)
		{
			return;
		}
		Faction faction = (eventFactionIntegrated.IntegratedEmpire as Empire).Faction;
		StaticString integratedAffinityName = faction.Affinity.Name;
		if (!SimulationDescriptorDatabase.TryGetValue(City.TagCityStatusIntegrated, out var descriptor))
		{
			return;
		}
		for (int i = 0; i < Cities.Count; i++)
		{
			if (!Cities[i].IsInfected)
			{
				continue;
			}
			Empire empire = (GameService.Game as Game).Empires[Cities[i].LastNonInfectedOwnerIndex];
			string lastOwnerAffinityName = (empire != null) ? empire.Faction.Affinity.Name.ToString() : string.Empty;
			// Mezari and Vaulters count as matching each other, so integrating a Mezari faction
			// also tags cities last held by a Vaulters empire.
			bool integratedIsMezariOrVaulters = integratedAffinityName == "AffinityMezari" || integratedAffinityName == "AffinityVaulters";
			bool lastOwnerIsMezariOrVaulters = lastOwnerAffinityName == "AffinityMezari" || lastOwnerAffinityName == "AffinityVaulters";
			if (integratedAffinityName == lastOwnerAffinityName || (integratedIsMezariOrVaulters && lastOwnerIsMezariOrVaulters))
			{
				Cities[i].AddDescriptor(descriptor);
			}
		}
	}

	/// <summary>
	/// Posts a destroy order for each infected city, last to first, over a snapshot taken before
	/// any order is posted. Nothing is sent when the empire has no server controller.
	/// </summary>
	private void DestroyInfectedCities()
	{
		City[] cities = this.cities.ToArray();
		if (cities == null || cities.Length <= 0)
		{
			return;
		}
		for (int index = cities.Length - 1; index >= 0; index--)
		{
			if (cities[index].IsInfected)
			{
				PlayerController server = (base.Empire as Empire).PlayerControllers.Server;
				if (server != null)
				{
					OrderDestroyCity orderDestroyCity = new OrderDestroyCity(base.Empire.Index, cities[index].GUID, cities[index].ShouldRazeRegionBuildingWithSelf, cities[index].ShouldInjureSpyOnRaze, -1);
					server.PostOrder(orderDestroyCity);
				}
			}
		}
	}
}
