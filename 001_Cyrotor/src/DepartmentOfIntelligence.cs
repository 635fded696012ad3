using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// The empire's spies: heroes that infiltrate foreign cities. An infiltration takes the hero's
/// infiltration duration, in turns; then the spy is infiltrated, and its level there rises by one
/// a turn up to its maximum. The actions it runs in the city meet the city's anti-spy check.
/// </summary>
public class DepartmentOfIntelligence : Agency
{
	private readonly List<InfiltrationProcessus> infiltrationProcesses = new List<InfiltrationProcessus>();

	public DepartmentOfIntelligence(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// Raised when an infiltration starts, ends or moves on.
	/// </summary>
	public event CollectionChangeEventHandler InfiltrationProcessCollectionChange;

	/// <summary>
	/// What a city's anti-spy check did to a spy's action.
	/// </summary>
	public enum AntiSpyResult
	{
		Nothing,
		Wounded,
		Captured,
	}

	public static AntiSpyResult[] GetAntiSpyResults()
	{
		return (AntiSpyResult[])Enum.GetValues(typeof(AntiSpyResult));
	}

	/// <summary>
	/// Gets a city's anti-spy value: its own, and while a round-up runs, its round-up bonus for
	/// each turn the round-up has run.
	/// </summary>
	public static float GetCityAntiSpyValue(City city)
	{
		float value = city.GetPropertyValue(SimulationProperties.CityAntiSpy);
		if (city.IsRoundingUp)
		{
			value += Mathf.Round(city.GetPropertyValue(SimulationProperties.RoundUpBonusPerTurn)) * city.GetPropertyValue(SimulationProperties.RoundUpProgress);
		}
		return value;
	}

	/// <summary>
	/// Gives the weight of each anti-spy result, in the order of GetAntiSpyResults, for an
	/// anti-spy value from 0 to 100: nothing happens with the weight 100 less the value, and the
	/// value is shared evenly between wounding and capture. E.g. 40 gives 60, 20 and 20.
	/// </summary>
	public static void FillAntiSpyPercentArray(float antiSpyValue, out float[] weights, out float sum)
	{
		float value = Mathf.Clamp(antiSpyValue, 0f, 100f);
		weights = new float[] { 100f - value, value / 2f, value / 2f };
		sum = weights.Sum();
	}

	/// <summary>
	/// Whether a spy of the empire infiltrates the garrison, or is on its way.
	/// </summary>
	public static bool IsGarrisonAlreadyUnderInfiltrationProcessus(GameEntityGUID garrisonGUID, Cyrotor.Unity.Game.Empire empire)
	{
		DepartmentOfIntelligence departmentOfIntelligence = empire.GetAgency<DepartmentOfIntelligence>();
		return departmentOfIntelligence != null && departmentOfIntelligence.infiltrationProcesses.Any((InfiltrationProcessus process) => process.GarrisonGUID == garrisonGUID);
	}

	/// <summary>
	/// Whether the hero may stop infiltrating the city: it is the empire's spy there.
	/// </summary>
	public bool IsStopInfiltrationValid(Unit hero, City city)
	{
		IGarrison garrison;
		InfiltrationProcessus.InfiltrationState infiltrationState;
		return hero != null && city != null && this.TryGetGarrisonForSpy(hero.GUID, out garrison, out infiltrationState) && garrison == city;
	}

	public InfiltrationProcessus GetInfiltrationProcessus(GameEntityGUID heroGUID)
	{
		return this.infiltrationProcesses.FirstOrDefault((InfiltrationProcessus process) => process.HeroGUID == heroGUID);
	}

	public InfiltrationProcessus.InfiltrationState GetHeroInfiltrationProcessusState(GameEntityGUID heroGUID)
	{
		InfiltrationProcessus process = this.GetInfiltrationProcessus(heroGUID);
		return (process == null) ? InfiltrationProcessus.InfiltrationState.None : process.State;
	}

	/// <summary>
	/// Finds the garrison a spy hero infiltrates, or is on its way to.
	/// </summary>
	public bool TryGetGarrisonForSpy(GameEntityGUID spyGuid, out IGarrison garrison, out InfiltrationProcessus.InfiltrationState infiltrationState)
	{
		garrison = null;
		InfiltrationProcessus process = this.GetInfiltrationProcessus(spyGuid);
		infiltrationState = (process == null) ? InfiltrationProcessus.InfiltrationState.None : process.State;
		return process != null && base.GameEntityRepositoryService.TryGetValue<IGarrison>(process.GarrisonGUID, out garrison);
	}

	public bool TryGetGarrisonForSpy(Unit spy, out IGarrison garrison, out InfiltrationProcessus.InfiltrationState infiltrationState)
	{
		return this.TryGetGarrisonForSpy(spy.GUID, out garrison, out infiltrationState);
	}

	/// <summary>
	/// Finds the empire's spy that infiltrates a garrison, or is on its way.
	/// </summary>
	public bool TryGetSpyOnGarrison(GameEntityGUID garrisonGUID, out Unit spy, out InfiltrationProcessus.InfiltrationState infiltrationState)
	{
		InfiltrationProcessus process = this.infiltrationProcesses.FirstOrDefault((InfiltrationProcessus item) => item.GarrisonGUID == garrisonGUID);
		spy = (process == null) ? null : base.Empire.GetAgency<DepartmentOfEducation>().Heroes.FirstOrDefault((Unit hero) => hero.GUID == process.HeroGUID);
		infiltrationState = (spy == null) ? InfiltrationProcessus.InfiltrationState.None : process.State;
		return spy != null;
	}

	public bool TryGetSpyOnGarrison(City city, out Unit spy, out InfiltrationProcessus.InfiltrationState infiltrationState)
	{
		return this.TryGetSpyOnGarrison(city.GUID, out spy, out infiltrationState);
	}

	/// <summary>
	/// A spy can be called back unless the city it infiltrates is besieged.
	/// </summary>
	public bool CanUnassignSpy(Unit spy)
	{
		IGarrison garrison;
		InfiltrationProcessus.InfiltrationState infiltrationState;
		return this.TryGetGarrisonForSpy(spy, out garrison, out infiltrationState) && (!(garrison is City) || ((City)garrison).BesiegingEmpire == null);
	}

	/// <summary>
	/// Ends a spy's infiltration: the spy is back among the empire's heroes.
	/// </summary>
	public void StopInfiltration(Unit spy)
	{
		InfiltrationProcessus process = this.GetInfiltrationProcessus(spy.GUID);
		if (process != null)
		{
			this.infiltrationProcesses.Remove(process);
			base.EventService.Notify(new EventHeroExfiltrated(base.Empire, spy));
			this.OnInfiltrationProcessCollectionChange(CollectionChangeAction.Remove, process);
		}
	}

	/// <summary>
	/// Rounds up the spies infiltrated in a city: the round-up starts over.
	/// </summary>
	public void ExecuteRoundUp(City city)
	{
		city.SetPropertyBaseValue(SimulationProperties.RoundUpProgress, -1f);
		city.Refresh(false);
	}

	/// <summary>
	/// Checks an order given through an infiltrated city: the empire's spy must be infiltrated
	/// there, at the level of the order's action at least. The city's anti-spy check is drawn,
	/// each result weighing its share of the city's anti-spy weights.
	/// </summary>
	public bool PreprocessInfiltrationOrder(IOrderByInfiltration order)
	{
		InfiltrationAction infiltrationAction;
		Unit spy;
		InfiltrationProcessus.InfiltrationState infiltrationState;
		IGameEntity city;
		if (!Databases.GetDatabase<InfiltrationAction>(true).TryGetValue(order.InfiltrationActionName, out infiltrationAction) || !this.TryGetSpyOnGarrison(order.InfiltratedCityGUID, out spy, out infiltrationState) || this.GetInfiltrationProcessus(spy.GUID).Level < infiltrationAction.Level || !base.GameEntityRepositoryService.TryGetValue(order.InfiltratedCityGUID, out city))
		{
			Diagnostics.LogWarning("Order preprocessing failed because no spy of the empire can run '{0}' in the city {1:X8}.", order.InfiltrationActionName, order.InfiltratedCityGUID);
			return false;
		}
		float[] weights;
		float sum;
		DepartmentOfIntelligence.FillAntiSpyPercentArray(DepartmentOfIntelligence.GetCityAntiSpyValue((City)city), out weights, out sum);
		float draw = UnityEngine.Random.value * sum;
		int index = 0;
		while (index < weights.Length - 1 && draw >= weights[index])
		{
			draw -= weights[index];
			index++;
		}
		order.AntiSpyResult = (AntiSpyResult)index;
		return true;
	}

	/// <summary>
	/// Tells the spying empire and the city's owner what the action did; the city's owner hears
	/// of its anti-spy check too. A captured spy loses its infiltration.
	/// </summary>
	public void ProcessInfiltrationOrder(IOrderByInfiltration order, float transferResourceAmount)
	{
		City city = (City)base.GameEntityRepositoryService[order.InfiltratedCityGUID];
		InfiltrationAction infiltrationAction = Databases.GetDatabase<InfiltrationAction>(true).GetValue(order.InfiltrationActionName);
		Unit spy;
		InfiltrationProcessus.InfiltrationState infiltrationState;
		this.TryGetSpyOnGarrison(city.GUID, out spy, out infiltrationState);
		base.EventService.Notify(new EventInfiltrationActionResult(base.Empire, (Empire)base.Empire, infiltrationAction, city.GUID, order.AntiSpyResult, transferResourceAmount));
		base.EventService.Notify(new EventInfiltrationActionResult(city.Empire, (Empire)base.Empire, infiltrationAction, city.GUID, order.AntiSpyResult, transferResourceAmount));
		base.EventService.Notify(new EventAntiSpyResult(city.Empire, city, order.AntiSpyResult, (Empire)base.Empire));
		if (order.AntiSpyResult == AntiSpyResult.Captured && spy != null)
		{
			this.StopInfiltration(spy);
		}
	}

	/// <summary>
	/// A hero of the empire, locked by no assignment and infiltrating nowhere, goes to a foreign
	/// city that none of the empire's spies infiltrates; a spy stops infiltrating its city.
	/// </summary>
	private bool ToggleInfiltrationPreprocessor(OrderToggleInfiltration order)
	{
		Unit hero = base.Empire.GetAgency<DepartmentOfEducation>().Heroes.FirstOrDefault((Unit item) => item.GUID == order.HeroGUID);
		IGameEntity gameEntity;
		City city = base.GameEntityRepositoryService.TryGetValue(order.CityGUID, out gameEntity) ? (gameEntity as City) : null;
		if (hero == null || city == null)
		{
			return false;
		}
		if (!order.Toggle)
		{
			InfiltrationProcessus process = this.GetInfiltrationProcessus(hero.GUID);
			return process != null && process.GarrisonGUID == city.GUID;
		}
		return city.Empire != base.Empire && !DepartmentOfEducation.IsLocked(hero) && this.GetHeroInfiltrationProcessusState(hero.GUID) == InfiltrationProcessus.InfiltrationState.None && !DepartmentOfIntelligence.IsGarrisonAlreadyUnderInfiltrationProcessus(city.GUID, base.Empire);
	}

	/// <summary>
	/// The hero leaves the garrison it stood in and starts its infiltration, or stops it.
	/// </summary>
	private void ToggleInfiltrationProcessor(OrderToggleInfiltration order)
	{
		Unit hero = base.Empire.GetAgency<DepartmentOfEducation>().Heroes.First((Unit item) => item.GUID == order.HeroGUID);
		if (!order.Toggle)
		{
			this.StopInfiltration(hero);
			return;
		}
		if (hero.Garrison != null)
		{
			hero.Garrison.SetHero(null);
		}
		InfiltrationProcessus process = new InfiltrationProcessus(hero.GUID, order.CityGUID, (int)hero.GetPropertyValue(SimulationProperties.InfiltrationDuration));
		this.infiltrationProcesses.Add(process);
		this.OnInfiltrationProcessCollectionChange(CollectionChangeAction.Add, process);
	}

	/// <summary>
	/// Moves each infiltration on by a turn: one still on its way comes closer, and is infiltrated
	/// at level 1 when it arrives; an infiltrated spy gains a level, up to its maximum. An
	/// infiltration of a city that is no more ends.
	/// </summary>
	private IEnumerator GameClientState_Turn_End_UpdateInfiltrations(string context, string name)
	{
		DepartmentOfEducation departmentOfEducation = base.Empire.GetAgency<DepartmentOfEducation>();
		foreach (InfiltrationProcessus process in this.infiltrationProcesses.ToArray())
		{
			Unit spy = departmentOfEducation.Heroes.First((Unit hero) => hero.GUID == process.HeroGUID);
			if (!base.GameEntityRepositoryService.Contains(process.GarrisonGUID))
			{
				this.StopInfiltration(spy);
			}
			else if (process.State == InfiltrationProcessus.InfiltrationState.OnGoing)
			{
				if (--process.TurnsLeft <= 0)
				{
					process.State = InfiltrationProcessus.InfiltrationState.Infiltrated;
					process.Level = 1;
					base.EventService.Notify(new EventHeroInfiltrated(base.Empire, spy));
				}
				this.OnInfiltrationProcessCollectionChange(CollectionChangeAction.Refresh, process);
			}
			else if (process.Level < (int)spy.GetPropertyValue(SimulationProperties.MaximumInfiltrationLevel))
			{
				process.Level++;
				base.EventService.Notify(new EventInfiltrationLevelProgress(base.Empire, spy));
				this.OnInfiltrationProcessCollectionChange(CollectionChangeAction.Refresh, process);
			}
		}
		yield break;
	}

	private void OnInfiltrationProcessCollectionChange(CollectionChangeAction action, InfiltrationProcessus process)
	{
		if (this.InfiltrationProcessCollectionChange != null)
		{
			this.InfiltrationProcessCollectionChange(this, new CollectionChangeEventArgs(action, process));
		}
	}
}
