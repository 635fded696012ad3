/*
 * A go-to order that runs a named army action against a target once the army arrives. Unlike its
 * siblings, it takes the destination directly rather than from a path. Pack appends the action
 * name and then the target GUID after the base data, and Unpack reads them in that order.
 */
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderGoToAndExecute : OrderGoTo
{
    public OrderGoToAndExecute(int empireIndex, GameEntityGUID armyGuid, Cyrotor.StaticString armyActionName, WorldPosition destination, GameEntityGUID targetGuid)
        : base(empireIndex, armyGuid, destination)
    {
        this.ArmyActionName = armyActionName;
        this.TargetGUID = targetGuid;
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTransportation/OrderGoToAndExecute");

    [Order.Flow(Order.Control.Client)]
    public Cyrotor.StaticString ArmyActionName { get; set; }

    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID TargetGUID { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderGoToAndExecute.AuthenticationPath;
        }
    }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.ArmyActionName.ToString());
        writer.Write(this.TargetGUID);
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        this.ArmyActionName = reader.ReadString();
        this.TargetGUID = reader.ReadUInt64();
    }
}
