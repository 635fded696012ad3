using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// An army attacks what stands on a neighbouring tile; the server makes it an encounter.
/// </summary>
public class OrderAttack : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfDefense/OrderAttack";

	/// <summary>
	/// How the attack's path is checked: sight is not needed.
	/// </summary>
	public static readonly PathfindingFlags AttackFlags = PathfindingFlags.IgnoreFogOfWar | PathfindingFlags.IgnoreArmies;

	public OrderAttack(int empireIndex, GameEntityGUID attackerGUID, GameEntityGUID defenderGUID) : base(empireIndex)
	{
		this.AttackerGUID = attackerGUID;
		this.DefenderGUID = defenderGUID;
		this.NumberOfActionPointsToSpend = -1f;
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID AttackerGUID { get; private set; }

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID DefenderGUID { get; private set; }

	[Order.Flow(Order.Control.Server)]
	public GameEntityGUID EncounterGUID { get; set; }

	/// <summary>
	/// Gets or sets the action points the attack spends; negative, the attack action's cost.
	/// </summary>
	[Order.Flow(Order.Control.Server)]
	public float NumberOfActionPointsToSpend { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderAttack.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.AttackerGUID);
		writer.Write(this.DefenderGUID);
		writer.Write(this.EncounterGUID);
		writer.Write(this.NumberOfActionPointsToSpend);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.AttackerGUID = reader.ReadUInt64();
		this.DefenderGUID = reader.ReadUInt64();
		this.EncounterGUID = reader.ReadUInt64();
		this.NumberOfActionPointsToSpend = reader.ReadSingle();
	}
}
