/*
 * A go-to order that carries the name of the army action used to colonize at the destination. Like
 * the attack variant, it keeps only the path's destination. The action name is written as a string
 * after the base go-to data and read back at the same point.
 */
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderGoToAndColonize : OrderGoTo
{
    public OrderGoToAndColonize(int empireIndex, GameEntityGUID armyGuid, Cyrotor.StaticString armyActionName, WorldPath worldPath)
        : base(empireIndex, armyGuid, worldPath.Destination)
    {
        this.ArmyActionName = armyActionName;
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTransportation/OrderGoToAndColonize");

    [Order.Flow(Order.Control.Client)]
    public Cyrotor.StaticString ArmyActionName { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderGoToAndColonize.AuthenticationPath;
        }
    }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.ArmyActionName.ToString());
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        this.ArmyActionName = reader.ReadString();
    }
}
