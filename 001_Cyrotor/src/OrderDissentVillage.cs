/*
 * Carries a request to dissent the village at a map position. Alongside the position it holds the
 * cost, the garrison unit count, a design name, a level and the unit GUIDs. Pack and Unpack must
 * stay mirror images. Each handles the base order data first, then the position, then the costs
 * with their runtime type names. Next come the garrison count, the design name and the level, and
 * last one GUID per garrison unit. The count written earlier decides how many GUIDs follow, so the
 * two must agree.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game.Orders;
using System;
using System.IO;

public class OrderDissentVillage : Order
{
    /// <summary>
    /// Starts with no garrison units, no design name and no GUIDs. DissentionCost and UnitLevel
    /// keep their defaults, so Pack writes a zero cost count and level 0 until they are set.
    /// </summary>
    public OrderDissentVillage(int empireIndex, WorldPosition villagePosition)
        : base(empireIndex)
    {
        this.VillageWorldPosition = villagePosition;
        this.NumberOfUnitsToSpawnInGarrison = 0;
        this.UnitDesignName = null;
        this.GameEntityGUIDs = null;
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTheInterior/OrderDissentVillage");

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderDissentVillage.AuthenticationPath;
        }
    }

    [Order.Flow(Order.Control.Client)]
    public WorldPosition VillageWorldPosition { get; set; }

    [Order.Flow(Order.Control.Both)]
    public IConstructionCost[] DissentionCost { get; set; }

    [Order.Flow(Order.Control.Both)]
    public GameEntityGUID[] GameEntityGUIDs { get; set; }

    [Order.Flow(Order.Control.Both)]
    public int NumberOfUnitsToSpawnInGarrison { get; set; }

    [Order.Flow(Order.Control.Both)]
    public string UnitDesignName { get; set; }

    [Order.Flow(Order.Control.Both)]
    public int UnitLevel { get; set; }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.VillageWorldPosition.Column);
        writer.Write(this.VillageWorldPosition.Row);
        // A null cost array is sent as a zero count, so the receiving side gets an empty array,
        // not null.
        if (this.DissentionCost == null)
        {
            writer.Write(0);
        }
        else
        {
            writer.Write(this.DissentionCost.Length);
            for (int i = 0; i < this.DissentionCost.Length; i++)
            {
                IConstructionCost constructionCost = this.DissentionCost[i];
                // Each cost is preceded by its type's full name so that Unpack can rebuild the
                // concrete class before that object reads its own data.
                writer.Write(constructionCost.GetType().FullName);
                constructionCost.Serialize(writer);
            }
        }
        writer.Write(this.NumberOfUnitsToSpawnInGarrison);
        // A null name travels as an empty string, so it comes back as empty rather than null.
        writer.Write(this.UnitDesignName ?? string.Empty);
        writer.Write(this.UnitLevel);
        // When the count is nonzero, GameEntityGUIDs must hold at least that many entries. The
        // GUIDs go last, after the count that Unpack needs in order to size its array.
        if (this.NumberOfUnitsToSpawnInGarrison != 0)
        {
            for (int i = 0; i < this.NumberOfUnitsToSpawnInGarrison; i++)
            {
                writer.Write(this.GameEntityGUIDs[i]);
            }
        }
    }

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        // Pack wrote Column then Row, so the local named row holds the column and column holds the
        // row. Both are passed to WorldPosition in that order.
        short row = reader.ReadInt16();
        short column = reader.ReadInt16();
        this.VillageWorldPosition = new WorldPosition(column, row);
        this.DissentionCost = new IConstructionCost[reader.ReadInt32()];
        for (int i = 0; i < this.DissentionCost.Length; i++)
        {
            string typeName = reader.ReadString();
            // Type.GetType with a name that carries no assembly searches only the calling assembly
            // and mscorlib. Names that resolve to nothing, to an abstract type or to a type
            // outside IConstructionCost are rejected before anything is created.
            Type type = System.Type.GetType(typeName);
            if (type == null || type.IsAbstract || !typeof(IConstructionCost).IsAssignableFrom(type))
            {
                throw new InvalidDataException("Unexpected construction cost type: " + typeName);
            }
            // CreateInstance needs a public parameterless constructor on the cost type.
            this.DissentionCost[i] = (Activator.CreateInstance(type) as IConstructionCost);
            Cyrotor.Diagnostics.Assert(this.DissentionCost[i] != null);
            this.DissentionCost[i].Deserialize(reader);
        }
        this.NumberOfUnitsToSpawnInGarrison = reader.ReadInt32();
        this.UnitDesignName = reader.ReadString();
        this.UnitLevel = reader.ReadInt32();
        // With a zero count, GameEntityGUIDs is left as it was, which is null for an order built
        // by the constructor.
        if (this.NumberOfUnitsToSpawnInGarrison != 0)
        {
            this.GameEntityGUIDs = new GameEntityGUID[this.NumberOfUnitsToSpawnInGarrison];
            for (int i = 0; i < this.NumberOfUnitsToSpawnInGarrison; i++)
            {
                this.GameEntityGUIDs[i] = reader.ReadUInt64();
            }
        }
    }
}
