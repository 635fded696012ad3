/*
 * Gathers what a pathfinding request needs to know about a mover: its GUID, its empire, its goal,
 * the kinds of terrain it may cross and its movement figures. The movement capacity comes either
 * from the mover's units or from a value passed in, and AddMovementCapacity can widen it later.
 * RefreshProperties fills in the movement figures, which stay at zero and false until it is
 * called.
 */
using System.Collections.Generic;
using System.Linq;
using Cyrotor;

/// <summary>
/// What a mover brings to a pathfinding request: its empire, where it can go and how far.
/// </summary>
public class PathfindingContext : IPathfindingContextProvider
{
	public static readonly StaticString MovementCapacitySailDescriptor = new StaticString("MovementCapacitySail");

	public static readonly StaticString HeroSkillPathfinderDescriptor = new StaticString("HeroSkillPathfinder");

	public static readonly StaticString HeroSkillLordOfTheSeaDescriptor = new StaticString("HeroSkillLordOfTheSea");

	public PathfindingContext(GameEntityGUID guid, Empire empire, IEnumerable<Unit> units)
	{
		this.GUID = guid;
		this.Empire = empire;
		// The context has no goal until a caller sets one.
		this.Goal = WorldPosition.Invalid;
		this.RefreshMovementCapacity(units);
	}

	/// <summary>
	/// A context of no units, that goes where the movement capacity says.
	/// </summary>
	public PathfindingContext(GameEntityGUID guid, Empire empire, PathfindingMovementCapacity movementCapacity)
	{
		this.GUID = guid;
		this.Empire = empire;
		this.Goal = WorldPosition.Invalid;
		this.MovementCapacities = movementCapacity;
	}

	public GameEntityGUID GUID { get; private set; }

	public Empire Empire { get; private set; }

	public WorldPosition Goal { get; set; }

	public PathfindingMovementCapacity MovementCapacities { get; private set; }

	public float CurrentMovementRatio { get; set; }

	public float MaximumMovement { get; private set; }

	public float MaximumMovementOnLand { get; private set; }

	public float MaximumMovementOnWater { get; private set; }

	public bool IsPrivateers { get; private set; }

	public bool IsCamouflaged { get; private set; }

	public PathfindingContext GenerateContext()
	{
		// This returns the same instance, not a copy, so any change a caller makes to Goal or
		// CurrentMovementRatio through the result shows up here too.
		return this;
	}

	public void AddMovementCapacity(PathfindingMovementCapacity movementCapacity)
	{
		// Flags are only ever combined, never removed here: adding Water to Ground gives Ground |
		// Water.
		this.MovementCapacities |= movementCapacity;
	}

	/// <summary>
	/// Units that sail make the mover go on water, the others on ground.
	/// </summary>
	public void RefreshMovementCapacity(IEnumerable<Unit> units)
	{
		// The capacity is reset first so that a unit no longer in the list stops counting, and
		// with no units it stays None. One seafaring unit and one other unit give Water | Ground.
		this.MovementCapacities = PathfindingMovementCapacity.None;
		foreach (Unit unit in units)
		{
			this.MovementCapacities |= unit.SimulationObject.Tags.Contains(DownloadableContent16.SeafaringUnit) ? PathfindingMovementCapacity.Water : PathfindingMovementCapacity.Ground;
		}
	}

	public void RefreshProperties(float movementRatio, float maximumMovement, bool isPrivateers, bool isCamouflaged, float maximumMovementOnLand, float maximumMovementOnWater)
	{
		this.CurrentMovementRatio = movementRatio;
		this.MaximumMovement = maximumMovement;
		this.IsPrivateers = isPrivateers;
		this.IsCamouflaged = isCamouflaged;
		this.MaximumMovementOnLand = maximumMovementOnLand;
		this.MaximumMovementOnWater = maximumMovementOnWater;
	}
}
