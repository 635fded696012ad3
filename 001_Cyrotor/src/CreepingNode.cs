using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// A creeping node an empire grows on a point of interest; the empire's armies travel fast from
/// node to node.
/// </summary>
public class CreepingNode : SimulationObjectWrapper, IFastTravelNodeGameEntity, IGameEntityWithEmpire
{
	public CreepingNode(GameEntityGUID guid, Empire empire, PointOfInterest pointOfInterest) : base("CreepingNode#" + guid)
	{
		this.GUID = guid;
		this.Empire = empire;
		this.PointOfInterest = pointOfInterest;
	}

	public GameEntityGUID GUID { get; private set; }

	public Empire Empire { get; private set; }

	public PointOfInterest PointOfInterest { get; private set; }

	/// <summary>
	/// Gets or sets whether the node still grows: its point of interest is not yet exploited.
	/// </summary>
	public bool IsUnderConstruction { get; set; }

	public WorldPosition WorldPosition
	{
		get
		{
			return this.PointOfInterest.WorldPosition;
		}
	}

	/// <summary>
	/// Gets the bits of the empires whose armies may travel through the node: its empire's.
	/// </summary>
	public int TravelAllowedBitsMask
	{
		get
		{
			return (this.Empire == null) ? 0 : this.Empire.Bits;
		}
	}

	public WorldPosition[] GetTravelEntrancePositions()
	{
		return new WorldPosition[] { this.WorldPosition };
	}

	public WorldPosition[] GetTravelExitPositions()
	{
		return new WorldPosition[] { this.WorldPosition };
	}

	public SimulationObject GetTravelNodeContext()
	{
		return base.SimulationObject;
	}
}
