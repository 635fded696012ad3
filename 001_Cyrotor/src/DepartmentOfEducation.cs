using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// The empire's heroes and their skills: a hero of the empire is assigned to one of its garrisons,
/// or to none. A hero whose assignment changes is locked for its assignment cooldown, in turns.
/// </summary>
public class DepartmentOfEducation : Agency
{
	private readonly List<Unit> heroes = new List<Unit>();

	public DepartmentOfEducation(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	public ReadOnlyCollection<Unit> Heroes
	{
		get
		{
			return this.heroes.AsReadOnly();
		}
	}

	public static bool IsLocked(Unit hero)
	{
		return DepartmentOfEducation.LockedRemainingTurns(hero) > 0;
	}

	public static int LockedRemainingTurns(Unit hero)
	{
		return (int)hero.GetPropertyValue(SimulationProperties.AssignmentCooldown);
	}

	public static bool CanAssignHero(Unit hero)
	{
		return hero != null && !DepartmentOfEducation.IsLocked(hero);
	}

	/// <summary>
	/// A hero of the profile that the order names, or of the first hero profile, is generated
	/// under a new GUID.
	/// </summary>
	private bool GenerateHeroPreprocessor(OrderGenerateHero order)
	{
		UnitProfile unitProfile = Databases.GetDatabase<UnitDesign>(true).OfType<UnitProfile>().FirstOrDefault((UnitProfile profile) => profile.IsHero && (StaticString.IsNullOrEmpty(order.UnitProfileName) || profile.Name == order.UnitProfileName));
		if (unitProfile == null)
		{
			Diagnostics.LogWarning("Order preprocessing failed because no hero profile is named '{0}'.", order.UnitProfileName);
			return false;
		}
		order.UnitProfileName = unitProfile.Name;
		order.HeroGUID = base.GameEntityRepositoryService.GenerateGUID();
		return true;
	}

	private void GenerateHeroProcessor(OrderGenerateHero order)
	{
		Unit hero = DepartmentOfDefense.CreateUnitByDesign(order.HeroGUID, Databases.GetDatabase<UnitDesign>(true).GetValue(order.UnitProfileName));
		base.GameEntityRepositoryService.Register(hero);
		this.heroes.Add(hero);
		base.EventService.Notify(new EventHeroCreated(base.Empire, hero));
	}

	/// <summary>
	/// A hero of the empire (one of its heroes, or in one of its garrisons) that is not locked goes
	/// to a garrison of the empire that has no hero and takes one, or to none (the zero GUID).
	/// </summary>
	private bool ChangeHeroAssignmentPreprocessor(OrderChangeHeroAssignment order)
	{
		Unit hero;
		if (!base.GameEntityRepositoryService.TryGetValue<Unit>(order.HeroGUID, out hero) || !hero.IsHero() || (!this.heroes.Contains(hero) && (hero.Garrison == null || hero.Garrison.Empire != base.Empire)) || DepartmentOfEducation.IsLocked(hero))
		{
			Diagnostics.LogWarning("Order preprocessing failed because the hero (guid = {0:X8}) is not the empire's, or is locked.", order.HeroGUID);
			return false;
		}
		IGarrison garrison;
		Garrison.IsAcceptingHeroAssignmentReasonsEnum reason;
		return order.GarrisonGUID == GameEntityGUID.Zero || (base.GameEntityRepositoryService.TryGetValue<IGarrison>(order.GarrisonGUID, out garrison) && garrison.Empire == base.Empire && garrison.Hero == null && garrison.IsAcceptingHeroAssignments(out reason));
	}

	/// <summary>
	/// A spy is called back from the city it infiltrates; the hero leaves its garrison for the
	/// new one, if any, and is locked.
	/// </summary>
	private void ChangeHeroAssignmentProcessor(OrderChangeHeroAssignment order)
	{
		Unit hero = (Unit)base.GameEntityRepositoryService[order.HeroGUID];
		base.Empire.GetAgency<DepartmentOfIntelligence>().StopInfiltration(hero);
		if (hero.Garrison != null && hero.Garrison.Hero == hero)
		{
			hero.Garrison.SetHero(null);
		}
		else if (hero.Garrison != null)
		{
			hero.Garrison.RemoveUnit(hero);
		}
		IGarrison garrison;
		if (base.GameEntityRepositoryService.TryGetValue<IGarrison>(order.GarrisonGUID, out garrison))
		{
			garrison.SetHero(hero);
		}
		hero.SetPropertyBaseValue(SimulationProperties.AssignmentCooldown, hero.GetPropertyValue(SimulationProperties.MaximumAssignmentCooldown));
		hero.Refresh(false);
	}

	/// <summary>
	/// A locked hero is a turn closer to being free.
	/// </summary>
	private IEnumerator GameClientState_Turn_End_UpdateHeroLocks(string context, string name)
	{
		foreach (Unit hero in this.heroes.Where(DepartmentOfEducation.IsLocked))
		{
			hero.SetPropertyBaseValue(SimulationProperties.AssignmentCooldown, hero.GetPropertyBaseValue(SimulationProperties.AssignmentCooldown) - 1f);
			hero.Refresh(false);
		}
		yield break;
	}
}
