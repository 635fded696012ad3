using System.Collections.Generic;

/// <summary>
/// The council of a minor empire: the villages of its faction.
/// </summary>
public class BarbarianCouncil : Agency
{
	public BarbarianCouncil(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
		this.Villages = new List<Village>();
	}

	public List<Village> Villages { get; private set; }
}
