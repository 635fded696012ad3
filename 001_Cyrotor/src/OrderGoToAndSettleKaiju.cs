/*
 * A go-to order that settles a kaiju on arrival, carrying the army action name and the kaiju type
 * definition name. It is addressed under a GameServer path rather than a department. Both names
 * are appended as plain strings after the base go-to data, in the order Unpack reads them. Only
 * the destination of the given path is kept.
 */
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderGoToAndSettleKaiju : OrderGoTo
{
    public OrderGoToAndSettleKaiju(int empireIndex, GameEntityGUID armyGuid, Cyrotor.StaticString armyActionName, WorldPath worldPath, Cyrotor.StaticString kaijuTypeDefinitionName)
        : base(empireIndex, armyGuid, worldPath.Destination)
    {
        this.ArmyActionName = armyActionName;
        this.KaijuTypeDefinitionName = kaijuTypeDefinitionName;
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("GameServer/OrderGoToAndSettleKaiju");

    [Order.Flow(Order.Control.Client)]
    public Cyrotor.StaticString ArmyActionName { get; set; }

    [Order.Flow(Order.Control.Client)]
    public Cyrotor.StaticString KaijuTypeDefinitionName { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderGoToAndSettleKaiju.AuthenticationPath;
        }
    }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.ArmyActionName.ToString());
        writer.Write(this.KaijuTypeDefinitionName.ToString());
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        this.ArmyActionName = reader.ReadString();
        this.KaijuTypeDefinitionName = reader.ReadString();
    }
}
