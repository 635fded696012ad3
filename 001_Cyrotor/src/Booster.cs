using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// A booster at work: its definition's descriptors are held by its target (an empire or a city)
/// for its duration, counted in turns.
/// </summary>
public class Booster : IGameEntity
{
	public Booster(GameEntityGUID guid, BoosterDefinition boosterDefinition, Empire empire, SimulationObjectWrapper context, GameEntityGUID targetGUID)
	{
		this.GUID = guid;
		this.BoosterDefinition = boosterDefinition;
		this.Empire = empire;
		this.Context = context;
		this.TargetGUID = targetGUID;
		this.Duration = (int)boosterDefinition.GetDuration(context.SimulationObject);
		this.RemainingTime = this.Duration;
	}

	public GameEntityGUID GUID { get; private set; }

	public StaticString Name
	{
		get
		{
			return this.BoosterDefinition.Name;
		}
	}

	public BoosterDefinition BoosterDefinition { get; private set; }

	public Empire Empire { get; private set; }

	/// <summary>
	/// Gets the simulation object that holds the booster's descriptors.
	/// </summary>
	public SimulationObjectWrapper Context { get; private set; }

	/// <summary>
	/// Gets the GUID of the city the booster is on; none for an empire.
	/// </summary>
	public GameEntityGUID TargetGUID { get; private set; }

	public int Duration { get; set; }

	public int RemainingTime { get; set; }
}
