/*
 * Asks, for one contender in one encounter, to use the named targeting strategy. The encounter and
 * contender GUIDs are packed by OrderContender, and this class adds only the strategy name behind
 * them.
 */
using System.IO;
using Cyrotor;

/// <summary>
/// A contender chooses how its units pick their targets.
/// </summary>
public class OrderChangeTargetingStrategy : OrderContender
{
	public static StaticString AuthenticationPath = "GameServer/OrderChangeTargetingStrategy";

	public OrderChangeTargetingStrategy(int empireIndex, GameEntityGUID encounterGUID, GameEntityGUID contenderGUID, StaticString targetingStrategy) : base(empireIndex, encounterGUID, contenderGUID)
	{
		this.TargetingStrategy = targetingStrategy;
	}

	[Order.Flow(Order.Control.Client)]
	public StaticString TargetingStrategy { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderChangeTargetingStrategy.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		// The name is written as a string after the base fields, and Unpack reads it back with
		// ReadString at the same position.
		writer.Write(this.TargetingStrategy);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.TargetingStrategy = reader.ReadString();
	}
}
