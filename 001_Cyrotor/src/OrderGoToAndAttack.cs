/*
 * A go-to order that also names a defender to attack. The destination is taken from the end of the
 * given path, but the constructor does not store the path itself, so worldPath must be non-null.
 * The defender GUID is appended after everything OrderGoTo packs.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderGoToAndAttack : OrderGoTo
{
    public OrderGoToAndAttack(int empireIndex, GameEntityGUID attackerGuid, GameEntityGUID defenderGuid, WorldPath worldPath)
        : base(empireIndex, attackerGuid, worldPath.Destination)
    {
        this.DefenderGUID = defenderGuid;
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTransportation/OrderGoToAndAttack");

    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID DefenderGUID { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderGoToAndAttack.AuthenticationPath;
        }
    }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.DefenderGUID);
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        this.DefenderGUID = reader.ReadUInt64();
    }
}
