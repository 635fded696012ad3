/// <summary>
/// A village of a minor empire, on a point of interest; a major empire may pacify it, or convert
/// it.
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

	/// <summary>
	/// Gets or sets the empire that converted the village, if any.
	/// </summary>
	public Empire HasBeenConvertedBy { get; set; }
}
