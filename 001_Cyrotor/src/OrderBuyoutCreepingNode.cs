using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Buys the construction of a creeping node of the empire out: it is paid and complete at once.
/// </summary>
public class OrderBuyoutCreepingNode : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfCreepingNodes/OrderBuyoutCreepingNode";

	public OrderBuyoutCreepingNode(int empireIndex, GameEntityGUID nodeGUID) : base(empireIndex)
	{
		this.NodeGUID = nodeGUID;
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID NodeGUID { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderBuyoutCreepingNode.AuthenticationPath;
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
