/*
 * Asks that an entity travel to a world position. It carries the entity GUID, the destination,
 * pathfinding flags, a WorldPath and an estimated arrival time. The path starts empty and the
 * flags default to IgnoreArmies. The attack, colonize, execute, merge, settle and terraform
 * subclasses call base Pack and Unpack first and append their own fields after, so this layout is
 * shared by all of them.
 */
using Cyrotor.Unity.Game.Orders;
using System;
using System.IO;
using UnityEngine;

public class OrderGoTo : Order
{
    public OrderGoTo(int empireIndex, GameEntityGUID guid, WorldPosition destination)
        : base(empireIndex)
    {
        this.GameEntityGUID = guid;
        this.Destination = destination;
        this.WorldPath = new WorldPath();
        this.Flags = PathfindingFlags.IgnoreArmies;
    }

    public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTransportation/OrderGoTo");

    public double EstimatedTimeOfArrival { get; set; }

    public GameEntityGUID GameEntityGUID { get; set; }

    public override Cyrotor.StaticString Path
    {
        get
        {
            return OrderGoTo.AuthenticationPath;
        }
    }

    [Order.Flow(Order.Control.Client)]
    public WorldPosition Destination { get; private set; }

    [Order.Flow(Order.Control.Both)]
    public WorldPath WorldPath { get; set; }

    public PathfindingFlags Flags { get; set; }

    public override void Pack(BinaryWriter writer)
    {
        base.Pack(writer);
        writer.Write(this.GameEntityGUID);
        writer.Write(this.Destination.Row);
        writer.Write(this.Destination.Column);
        // Flags travel as a 32-bit integer and are cast back to PathfindingFlags on read.
        writer.Write((Int32)this.Flags);
        // The path packs itself between the flags and the arrival time, so Unpack must create a
        // fresh path and let it read at the same point.
        this.WorldPath.Pack(writer);
        writer.Write(this.EstimatedTimeOfArrival);    
    }

    public override string ToString()
    {
        // The log line shows the path's own origin and destination, not the Destination property.
        return base.ToString() + string.Format(", empire: {0}, guid: {1:X8}, origin: {2}, destination: {3}", new object[]
        {
            this.EmpireIndex,
            this.GameEntityGUID,    
            this.WorldPath.Origin,
            this.WorldPath.Destination
        });
    }
      
    public override void Unpack(BinaryReader reader)
    {
        base.Unpack(reader);
        this.GameEntityGUID = reader.ReadUInt64();
        short row = reader.ReadInt16();
        short column = reader.ReadInt16();
        // Row is read before column, mirroring Pack.
        this.Destination = new WorldPosition(row, column);
        this.Flags = (PathfindingFlags)reader.ReadInt32();
        this.WorldPath = new WorldPath();
        this.WorldPath.Unpack(reader);
        this.EstimatedTimeOfArrival = reader.ReadDouble();    
    }
}
