using System.Collections.Generic;

/// <summary>
/// The agency of the naval empire that keeps the sea's fortresses.
/// </summary>
public class PirateCouncil : Agency
{
	public PirateCouncil(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
		this.Fortresses = new List<Fortress>();
	}

	public List<Fortress> Fortresses { get; private set; }
}
