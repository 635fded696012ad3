/*
 * Asks that one army run a named army action against a target entity. The action name travels as a
 * plain string and the two GUIDs as 64-bit values. They go in the order name, army, target, which
 * Unpack repeats exactly.
 */
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderExecuteArmyAction : Order
{
    public OrderExecuteArmyAction(int empireIndex, GameEntityGUID armyGuid, Cyrotor.StaticString armyActionName, GameEntityGUID targetGuid)
        : base(empireIndex)
    {
        this.ArmyActionName = armyActionName;
        this.ArmyGuid = armyGuid;
        this.TargetGUID = targetGuid;
    }
    /// <summary>
    /// Unlike the other paths in these orders, this one has no prefix before the order name.
    /// </summary>
    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("OrderExecuteArmyAction");

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderExecuteArmyAction.AuthenticationPath;
        }
    }
    [Order.Flow(Order.Control.Client)]
    public Cyrotor.StaticString ArmyActionName { get; set; }

    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID ArmyGuid { get; set; }

    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID TargetGUID { get; set; }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.ArmyActionName.ToString());
        writer.Write(this.ArmyGuid);
        writer.Write(this.TargetGUID);
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        // The string read back is assigned to the StaticString property through that type's
        // conversion from string.
        this.ArmyActionName = reader.ReadString();
        this.ArmyGuid = reader.ReadUInt64();
        this.TargetGUID = reader.ReadUInt64();
    }
}
