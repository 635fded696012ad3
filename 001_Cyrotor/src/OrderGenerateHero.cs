/*
 * Requests creating a hero, carrying the hero's GUID and a unit profile name. Both start empty, as
 * GameEntityGUID.Zero and an empty name, so Pack has values to write before anything is filled in.
 * Unpack reads the GUID as a 64-bit value, then the name.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game.Orders;
using System.IO;

public class OrderGenerateHero : Order
{
    public OrderGenerateHero(int empireIndex) : base(empireIndex)
    {
        this.HeroGUID = GameEntityGUID.Zero;
        this.UnitProfileName = Cyrotor.StaticString.Empty;
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfEducation/OrderGenerateHero");

    [Order.Flow(Order.Control.Both)]
    public GameEntityGUID HeroGUID { get; set; }

    [Order.Flow(Order.Control.Template)]
    public Cyrotor.StaticString UnitProfileName { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderGenerateHero.AuthenticationPath;
        }
    }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);

        writer.Write(this.HeroGUID);
        writer.Write(this.UnitProfileName.ToString());
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);

        this.HeroGUID = reader.ReadUInt64();
        this.UnitProfileName = reader.ReadString();
    }
}
