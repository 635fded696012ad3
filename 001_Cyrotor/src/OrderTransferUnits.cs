/*
 * Requests that a list of units move from a source entity to a destination entity, optionally by
 * teleport, and serializes that request. Pack writes the source id, the destination id, an Int32
 * unit count, each unit id, then the teleport flag. Unpack reads them back in the same order, so
 * the two methods must change together.
 */
using System.IO;
using System.Linq;
using Cyrotor.Extensions;

public class OrderTransferUnits : Order
{
	public OrderTransferUnits(int empireIndex, GameEntityGUID sourceGuid, GameEntityGUID destinationGuid, GameEntityGUID[] transferedUnitGuids, bool teleportAllowed = false) : base(empireIndex)
	{
		this.SourceGuid = sourceGuid;
		this.DestinationGuid = destinationGuid;
		this.TransferedUnitGuids = transferedUnitGuids;
		this.TeleportAllowed = teleportAllowed;
	}

	public static StaticString AuthenticationPath = "DepartmentOfDefense/OrderTransferUnits";

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID SourceGuid { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID DestinationGuid { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderTransferUnits.AuthenticationPath;
		}
	}

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID[] TransferedUnitGuids { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public bool TeleportAllowed { get; set; }

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.SourceGuid);
		writer.Write(this.DestinationGuid);
		// The unit array must be non-null. An empty array packs as a count of 0 with no ids after
		// it.
		writer.Write(this.TransferedUnitGuids.Length);
		for (int i = 0; i < this.TransferedUnitGuids.Length; i++)
		{
			writer.Write(this.TransferedUnitGuids[i]);
		}
		writer.Write(this.TeleportAllowed);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.SourceGuid = reader.ReadUInt64();
		this.DestinationGuid = reader.ReadUInt64();
		// The count read here sizes the array, so the loop consumes exactly as many ids as Pack
		// wrote before it reaches the teleport flag.
		this.TransferedUnitGuids = new GameEntityGUID[reader.ReadInt32()];
		for (int i = 0; i < this.TransferedUnitGuids.Length; i++)
		{
			this.TransferedUnitGuids[i] = reader.ReadUInt64();
		}
		this.TeleportAllowed = reader.ReadBoolean();
	}

	public override string ToString()
	{
		return base.ToString() + string.Format(", empire: {0}, units {1}, from: {2}, to: {3}. Teleportation is '{4}'.", new object[]
		{
			this.EmpireIndex,
			this.TransferedUnitGuids.ToString((GameEntityGUID input) => input.ToString(), ",", string.Empty),
			this.SourceGuid,
			this.DestinationGuid,
			this.TeleportAllowed
		});
	}
}
