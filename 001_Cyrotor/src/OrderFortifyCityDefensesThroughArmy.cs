/*
 * Requests spending an amount on a city's defenses through an army action. Only the city and the
 * amount come from the constructor. The army GUID, the action name, the action points and the
 * cooldown are set afterwards, and the action name starts empty. Pack writes amount, city, army,
 * action name, points and cooldown, and Unpack reads the same six values back in the same order.
 */
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderFortifyCityDefensesThroughArmy : Order
{
    public OrderFortifyCityDefensesThroughArmy(int empireIndex, GameEntityGUID cityToFortifyGUID, float amount)
        : base(empireIndex)
    {
        this.Amount = amount;
        // Starting from Empty gives Pack a name to write even when no action has been assigned.
        this.ArmyActionName = Cyrotor.StaticString.Empty;
        this.CityGUID = cityToFortifyGUID;
    }
    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderFortifyCityDefensesThroughArmy");

    [Order.Flow(Order.Control.Client)]
    public float Amount { get; set; }

    [Order.Flow(Order.Control.Client)]
    public Cyrotor.StaticString ArmyActionName { get; set; }

    [Order.Flow(Order.Control.Client)]
    public float ArmyActionCooldownDuration { get; set; }

    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID ArmyGUID { get; set; }

    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID CityGUID { get; set; }

    [Order.Flow(Order.Control.Client)]
    public float NumberOfActionPointsToSpend { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderFortifyCityDefensesThroughArmy.AuthenticationPath;
        }
    }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);

        writer.Write(this.Amount);
        writer.Write(this.CityGUID);
        writer.Write(this.ArmyGUID);
        // The name travels as a plain string, and Unpack turns it back into a StaticString.
        writer.Write(this.ArmyActionName.ToString());
        writer.Write(this.NumberOfActionPointsToSpend);
        writer.Write(this.ArmyActionCooldownDuration);
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        this.Amount = reader.ReadSingle();
        this.CityGUID = reader.ReadUInt64();
        this.ArmyGUID = reader.ReadUInt64();
        this.ArmyActionName = reader.ReadString();
        this.NumberOfActionPointsToSpend = reader.ReadSingle();
        this.ArmyActionCooldownDuration = reader.ReadSingle();
    }
}
