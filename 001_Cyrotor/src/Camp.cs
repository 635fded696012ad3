using Cyrotor;

/// <summary>
/// A camp a city sets up in its region, with units of its own.
/// </summary>
public class Camp : Garrison, IGameEntityWithWorldPosition
{
	public static readonly StaticString SimulationDescriptorDistricTypeCamp = new StaticString("DistrictTypeCamp");

	private readonly GameEntityGUID guid;

	/// <summary>
	/// The type of the descriptor that makes a district a camp.
	/// </summary>
	public static readonly string ReadOnlyDescriptorType = "Camp";

	public Camp(GameEntityGUID guid, City city, WorldPosition worldPosition) : base("Camp#" + guid)
	{
		this.guid = guid;
		this.City = city;
		this.WorldPosition = worldPosition;
	}

	public override GameEntityGUID GUID
	{
		get
		{
			return this.guid;
		}
	}

	public City City { get; private set; }

	public WorldPosition WorldPosition { get; private set; }

	public override Empire Empire
	{
		get
		{
			return this.City.Empire;
		}
	}
}
