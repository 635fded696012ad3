/*
 * Defines an empire whose Bits value is fixed at 0 and whose name comes straight from its faction.
 * It creates defense, treasury, transportation and education agencies after the base ones.
 */
using System;

public class LesserEmpire : Empire
{
	public LesserEmpire(Cyrotor.StaticString name, Faction faction, int color)
		: base(name, faction, color)
	{
	}

	protected LesserEmpire()
	{
	}

	public override int Bits
	{
		get
		{
			return 0;
		}
	}

	public override string LocalizedName
	{
		get
		{
			// Throws when no faction is set instead of returning a blank name.
			if (Faction == null)
			{
				throw new NullReferenceException("Faction must be set before getting the lesser empire's localized name.");
			}
			return this.Faction.LocalizedName;
		}
	}

	protected override void CreateAgencies()
	{
		base.CreateAgencies();
		AddAgency(new global::DepartmentOfDefense(this));
		AddAgency(new global::DepartmentOfTheTreasury(this));
		AddAgency(new global::DepartmentOfTransportation(this));
		AddAgency(new global::DepartmentOfEducation(this));
	}
}
