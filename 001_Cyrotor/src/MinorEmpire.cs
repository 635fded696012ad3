using Cyrotor;

/// <summary>
/// The empire of a minor faction's villages in a region; it holds no bit of its own.
/// </summary>
public class MinorEmpire : Empire
{
	public MinorEmpire(StaticString name, Faction faction, int color) : base(name, faction, color)
	{
	}

	protected MinorEmpire()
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
		base.AddAgency(new BarbarianCouncil(this));
	}
}
