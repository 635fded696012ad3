/*
 * A go-to order for merging one army into another, carrying source and destination army GUIDs
 * after the base go-to data. Unpack reads source before destination, as Pack writes them.
 */
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderGoToAndMerge : OrderGoTo
{
    public OrderGoToAndMerge(int empireIndex, GameEntityGUID fromArmyGuid, GameEntityGUID toArmyGuid, GameEntityGUID[] transferedUnitGuids, WorldPath worldPath)
        : base(empireIndex, fromArmyGuid, worldPath.Destination)
    {
        // Only the destination army is set here. SourceGUID stays at its default and the
        // transferred unit list is not kept, so the moving army is identified only by the base
        // GUID.
        this.DestinationGUID = toArmyGuid;
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTransportation/OrderGoToAndMerge");
    
    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID SourceGUID { get; set; }

    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID DestinationGUID { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderGoToAndMerge.AuthenticationPath;
        }
    }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.SourceGUID);
        writer.Write(this.DestinationGUID);
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        this.SourceGUID = reader.ReadUInt64();
        this.DestinationGUID = reader.ReadUInt64();
    }
}
