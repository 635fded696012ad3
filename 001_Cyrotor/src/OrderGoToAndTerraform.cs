/*
 * A go-to order that runs a terraform device on arrival, carrying the army action name and the
 * terraform device definition name. Like the kaiju order, it uses a GameServer path. Both names
 * follow the base go-to data as plain strings, action name first, and Unpack reads them back in
 * that order. The path passed in supplies only the destination.
 */
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderGoToAndTerraform : OrderGoTo
{
    public OrderGoToAndTerraform(int empireIndex, GameEntityGUID armyGuid, Cyrotor.StaticString armyActionName, WorldPath worldPath, Cyrotor.StaticString terraformDeviceDefinitionName)
        : base(empireIndex, armyGuid, worldPath.Destination)
    {
        this.ArmyActionName = armyActionName;
        this.TerraformDeviceDefinitionName = terraformDeviceDefinitionName;
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("GameServer/OrderGoToAndTerraform");

    [Order.Flow(Order.Control.Client)]
    public Cyrotor.StaticString ArmyActionName { get; set; }

    [Order.Flow(Order.Control.Client)]
    public Cyrotor.StaticString TerraformDeviceDefinitionName { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderGoToAndTerraform.AuthenticationPath;
        }
    }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.ArmyActionName.ToString());
        writer.Write(this.TerraformDeviceDefinitionName.ToString());
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        this.ArmyActionName = reader.ReadString();
        this.TerraformDeviceDefinitionName = reader.ReadString();
    }
}
