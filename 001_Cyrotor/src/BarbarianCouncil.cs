using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// The council of a minor faction: its villages in its region.
/// </summary>
public class BarbarianCouncil : Agency
{
	private readonly List<Village> villages = new List<Village>();

	public BarbarianCouncil(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	public ReadOnlyCollection<Village> Villages
	{
		get
		{
			return this.villages.AsReadOnly();
		}
	}
}
