/// <summary>
/// A village of a minor faction: its point of interest, and whether an empire has pacified or
/// converted it.
/// </summary>
public class Village
{
	public Village(PointOfInterest pointOfInterest)
	{
		this.PointOfInterest = pointOfInterest;
	}

	public PointOfInterest PointOfInterest { get; private set; }

	public WorldPosition WorldPosition
	{
		get
		{
			return this.PointOfInterest.WorldPosition;
		}
	}

	public bool HasBeenPacified { get; set; }

	public bool HasBeenConverted { get; set; }
}
