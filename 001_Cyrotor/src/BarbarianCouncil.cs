using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The agency of a minor empire that holds its villages.
/// </summary>
public class BarbarianCouncil : Agency
{
	public BarbarianCouncil(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
		this.Villages = new List<Village>();
	}

	public List<Village> Villages { get; private set; }

	public Village GetVillageAt(WorldPosition worldPosition)
	{
		return this.Villages.FirstOrDefault((Village village) => village.PointOfInterest.WorldPosition == worldPosition);
	}
}
