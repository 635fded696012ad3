/*
 * Carries an edit to a unit design: the design's model id, its revision and its equipment set,
 * serialized after the base order data. The constructor copies these from a UnitDesign and
 * substitutes an empty UnitEquipmentSet when the design has none, so there is always a set to
 * serialize. Unpack reads the model and the revision, then has a fresh set deserialize itself,
 * mirroring Pack's order.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game.Orders;
using System;
using System.IO;

public class OrderEditUnitDesign : Order
{
    public OrderEditUnitDesign(int empireIndex, UnitDesign unitDesign)
        : base(empireIndex)
    {
        // A null design is refused before any of its properties are read.
        if (unitDesign == null)
        {
            throw new ArgumentNullException("unitDesign");
        }
        this.UnitDesignModel = unitDesign.Model;
        this.UnitDesignModelRevision = unitDesign.ModelRevision;
        this.UnitEquipmentSet = (unitDesign.UnitEquipmentSet ?? new UnitEquipmentSet());
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderEditUnitDesign");

    [Order.Flow(Order.Control.Client)]
    public uint UnitDesignModel { get; private set; }

    [Order.Flow(Order.Control.Server)]
    public uint UnitDesignModelRevision { get; set; }

    [Order.Flow(Order.Control.Client)]
    public UnitEquipmentSet UnitEquipmentSet { get; private set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderEditUnitDesign.AuthenticationPath;
        }
    }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        if (writer == null)
        {
            throw new ArgumentNullException("writer");
        }
        // The set has a private setter that only the constructor and Unpack assign, and both leave
        // it non-null.
        Cyrotor.Diagnostics.Assert(this.UnitEquipmentSet != null);
        writer.Write(this.UnitDesignModel);
        writer.Write(this.UnitDesignModelRevision);
        this.UnitEquipmentSet.Serialize(writer);
    }

    public override string ToString()
    {
        // Shows the design as model.revision; for example, model 12 at revision 3 prints as 12.3.
        return base.ToString() + string.Format(", empire: {0}, unit design: {1}.{2} equipmentSet:{3}.", new object[]
        {
            this.EmpireIndex,
            this.UnitDesignModel,
            this.UnitDesignModelRevision,
            this.UnitEquipmentSet
        });
    }
    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        if (reader == null)
        {
            throw new ArgumentNullException("reader");
        }
        this.UnitDesignModel = reader.ReadUInt32();
        this.UnitDesignModelRevision = reader.ReadUInt32();
        // A fresh set is created to read into, replacing whatever set the order held.
        this.UnitEquipmentSet = new UnitEquipmentSet();
        this.UnitEquipmentSet.Deserialize(reader);
    }
}
