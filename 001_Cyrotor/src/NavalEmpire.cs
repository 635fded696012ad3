using Cyrotor;

/// <summary>
/// The empire of the sea's fortresses; it holds no bit of its own.
/// </summary>
public class NavalEmpire : Empire
{
	public NavalEmpire(StaticString name, Faction faction, int color) : base(name, faction, color)
	{
	}

	protected NavalEmpire()
	{
	}

	public override int Bits
	{
		get
		{
			return 0;
		}
	}

	protected override void CreateAgencies()
	{
		base.CreateAgencies();
		base.AddAgency(new DepartmentOfDefense(this));
		base.AddAgency(new PirateCouncil(this));
	}
}
