using System.Collections.Generic;
using System.Linq;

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

	/// <summary>
	/// Gets the fortress whose point of interest, or one of whose facilities, is on the tile.
	/// </summary>
	public Fortress GetFortressAt(WorldPosition worldPosition)
	{
		return this.Fortresses.FirstOrDefault((Fortress fortress) => fortress.WorldPosition == worldPosition || fortress.Facilities.Any((PointOfInterest facility) => facility.WorldPosition == worldPosition));
	}
}
