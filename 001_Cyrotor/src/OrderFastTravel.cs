/*
 * Requests moving an army to a fast-travel node for a given action-point cost. The cost, the army
 * and the node are fixed at construction behind private setters. ValidatedDestination starts as
 * WorldPosition.Invalid and is the one field settable from outside. Pack writes cost, army and
 * node, then the destination's row and column, and Unpack reads them back in that order.
 */
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderFastTravel : Order
{
    /// <summary>
    /// The army must be non-null, since its empire index is read before the body runs.
    /// </summary>
    public OrderFastTravel(Army army, GameEntityGUID destinationNodeGUID, float actionPointsCost)
        : base(army.Empire.Index)
    {
        this.ActionPointsCost = actionPointsCost;
        this.ArmyGUID = army.GUID;
        this.DestinationNodeGUID = destinationNodeGUID;
        this.ValidatedDestination = WorldPosition.Invalid;
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTransportation/OrderFastTravel");

    [Order.Flow(Order.Control.Client)]
    public float ActionPointsCost { get; private set; }

    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID ArmyGUID { get; private set; }

    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID DestinationNodeGUID { get; private set; }

    [Order.Flow(Order.Control.Both)]
    public WorldPosition ValidatedDestination { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderFastTravel.AuthenticationPath;
        }
    }
    
    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.ActionPointsCost);
        writer.Write(this.ArmyGUID);
        writer.Write(this.DestinationNodeGUID);
        writer.Write(this.ValidatedDestination.Row);
        writer.Write(this.ValidatedDestination.Column);
    }
     
    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        this.ActionPointsCost = reader.ReadSingle();
        this.ArmyGUID = reader.ReadUInt64();
        this.DestinationNodeGUID = reader.ReadUInt64();
        // C# evaluates arguments left to right, so the first short read becomes the first
        // constructor argument, matching the row written first.
        this.ValidatedDestination = new WorldPosition(reader.ReadInt16(), reader.ReadInt16());
    }
}
