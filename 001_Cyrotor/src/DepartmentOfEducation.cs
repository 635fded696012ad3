using Cyrotor;

/// <summary>
/// The empire's heroes and their skills: a hero of the empire is assigned to one of its garrisons.
/// </summary>
public class DepartmentOfEducation : Agency
{
	public DepartmentOfEducation(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// A hero whose assignment changed lately is locked for the turns its assignment cooldown
	/// has left.
	/// </summary>
	public static bool IsLocked(Unit hero)
	{
		return hero.GetPropertyValue(SimulationProperties.AssignmentCooldown) > 0f;
	}

	public static bool CanAssignHero(Unit hero)
	{
		return hero != null && !DepartmentOfEducation.IsLocked(hero);
	}

	/// <summary>
	/// A hero of the empire may go to a garrison of the empire that has no hero and takes one.
	/// </summary>
	private bool ChangeHeroAssignmentPreprocessor(OrderChangeHeroAssignment order)
	{
		Unit hero;
		IGarrison garrison;
		Garrison.IsAcceptingHeroAssignmentReasonsEnum reason;
		if (!base.GameEntityRepositoryService.TryGetValue<Unit>(order.HeroGUID, out hero) || !hero.IsHero() || hero.Garrison == null || hero.Garrison.Empire != base.Empire || !base.GameEntityRepositoryService.TryGetValue<IGarrison>(order.GarrisonGUID, out garrison) || garrison.Empire != base.Empire)
		{
			Diagnostics.LogWarning("Order preprocessing failed because the hero (guid = {0:X8}) or the garrison (guid = {1:X8}) is not the empire's.", order.HeroGUID, order.GarrisonGUID);
			return false;
		}
		Garrison target = garrison as Garrison;
		return target != null && target.Hero == null && target.IsAcceptingHeroAssignments(out reason);
	}

	/// <summary>
	/// The hero leaves its garrison for the new one.
	/// </summary>
	private void ChangeHeroAssignmentProcessor(OrderChangeHeroAssignment order)
	{
		Unit hero = (Unit)base.GameEntityRepositoryService[order.HeroGUID];
		if (hero.Garrison.Hero == hero)
		{
			hero.Garrison.SetHero(null);
		}
		else
		{
			hero.Garrison.RemoveUnit(hero);
		}
		((Garrison)base.GameEntityRepositoryService[order.GarrisonGUID]).SetHero(hero);
	}
}
