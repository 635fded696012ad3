/*
 * Requests a forced shift for a list of units, given either as GUIDs or as Unit objects whose
 * GUIDs are copied out. The unit count is written in network byte order through
 * IPAddress.HostToNetworkOrder and restored with NetworkToHostOrder. The GUIDs that follow use
 * BinaryWriter's own little-endian layout.
 */
using Cyrotor.Unity.Game.Orders;
using System.IO;
using System.Net;

public class OrderForceShiftUnits : Order
{
    public OrderForceShiftUnits(int empireIndex, GameEntityGUID[] shiftingUnitGuids)
        : base(empireIndex)
    {
        this.ShiftingUnitGuids = shiftingUnitGuids;
    }
    /// <summary>
    /// The array must be non-null; each Unit contributes only its GUID, in array order.
    /// </summary>
    public OrderForceShiftUnits(int empireIndex, Unit[] shiftingUnitGuids)
        : base(empireIndex)
    {
        this.ShiftingUnitGuids = new GameEntityGUID[shiftingUnitGuids.Length];
        for (int i = 0; i < shiftingUnitGuids.Length; i++)
        {
            ShiftingUnitGuids[i] = shiftingUnitGuids[i].GUID;
        }
    }
    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfEducation/OrderForceShiftUnits");

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderForceShiftUnits.AuthenticationPath;
        }
    }
    
    [Order.Flow(Order.Control.Client)]
    public GameEntityGUID[] ShiftingUnitGuids { get; set; }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);

        // Pack needs a non-null array; an empty one writes a count of zero and no GUIDs. For 3
        // units the count goes out as the bytes 00 00 00 03.
        writer.Write(IPAddress.HostToNetworkOrder(this.ShiftingUnitGuids.Length));

        for (int i = 0; i < this.ShiftingUnitGuids.Length; i++)
        {
            writer.Write(this.ShiftingUnitGuids[i]);
        }
    }     

    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);

        // This must undo Pack's byte swap. On a little-endian machine the raw value for 3 units
        // would read as 50331648.
        int length = IPAddress.NetworkToHostOrder(reader.ReadInt32());

        this.ShiftingUnitGuids = new GameEntityGUID[length];
        for (int i = 0; i < this.ShiftingUnitGuids.Length; i++)
        {
            this.ShiftingUnitGuids[i] = reader.ReadUInt64();
        }
    }
}
