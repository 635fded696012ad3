/*
 * Requests enabling a portable forge on one army, carrying the army GUID and the action points to
 * spend. The constructor sets the points to -1 until a caller supplies a value. Pack writes the
 * float points before the GUID, and Unpack must read them in that same order.
 */
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderEnablePortableForgeOnArmy : Order
{
    public OrderEnablePortableForgeOnArmy(int empireIndex, GameEntityGUID armyGuid)
        : base(empireIndex)
    {
        this.ArmyGuid = armyGuid;
        this.NumberOfActionPointsToSpend = -1f;
    }
    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderEnablePortableForgeOnArmy");

    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID ArmyGuid { get; set; }

    [Order.Flow(Order.Control.Client)]
    public float NumberOfActionPointsToSpend { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderEnablePortableForgeOnArmy.AuthenticationPath;
        }
    }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.NumberOfActionPointsToSpend);
        writer.Write(this.ArmyGuid);     
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        this.NumberOfActionPointsToSpend = reader.ReadSingle();
        this.ArmyGuid = reader.ReadUInt64();
    }
}
