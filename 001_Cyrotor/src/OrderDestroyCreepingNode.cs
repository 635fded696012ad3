using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Destroys a creeping node of the empire: it leaves the game and its point of interest.
/// </summary>
public class OrderDestroyCreepingNode : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfCreepingNodes/OrderDestroyCreepingNode";

	public OrderDestroyCreepingNode(int empireIndex, GameEntityGUID nodeGUID) : base(empireIndex)
	{
		this.NodeGUID = nodeGUID;
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID NodeGUID { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderDestroyCreepingNode.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.NodeGUID);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.NodeGUID = reader.ReadUInt64();
	}
}
