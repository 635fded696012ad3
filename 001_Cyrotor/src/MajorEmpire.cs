using Cyrotor;

/// <summary>
/// An empire played by a player or the AI, with the full set of departments.
/// </summary>
public class MajorEmpire : Empire
{
	public MajorEmpire(StaticString name, Faction faction, int color) : base(name, faction, color)
	{
	}

	protected MajorEmpire()
	{
	}

	/// <summary>
	/// Gets the bits of the empires whose sight this empire's armies share through infiltration.
	/// </summary>
	public int ArmiesInfiltrationBits { get; set; }

	protected override void CreateAgencies()
	{
		base.CreateAgencies();
		base.AddAgency(new DepartmentOfTheInterior(this));
		base.AddAgency(new DepartmentOfDefense(this));
		base.AddAgency(new DepartmentOfScience(this));
		base.AddAgency(new DepartmentOfTheTreasury(this));
		base.AddAgency(new DepartmentOfTransportation(this));
		base.AddAgency(new DepartmentOfForeignAffairs(this));
		base.AddAgency(new DepartmentOfIndustry(this));
		base.AddAgency(new DepartmentOfEducation(this));
		base.AddAgency(new DepartmentOfIntelligence(this));
		base.AddAgency(new DepartmentOfPlanificationAndDevelopment(this));
		base.AddAgency(new DepartmentOfCreepingNodes(this));
	}
}
