/*
 * Describes splitting units out of a city garrison into a newly formed army at a given map
 * position, with an optional onward destination, and serializes the request. The shorter
 * constructor forwards to the full one with WorldPosition.Invalid as the destination, so callers
 * that need no onward move leave it unset. Pack and Unpack share one fixed field order, and a
 * field added to one must be added to the other at the same point.
 */
using System.IO;
using System.Linq;
using Cyrotor.Extensions;

public class OrderTransferGarrisonToNewArmy : Order
{
	public OrderTransferGarrisonToNewArmy(int empireIndex, GameEntityGUID cityGuid, GameEntityGUID[] transferedUnitGuids, WorldPosition armyPosition, WorldPosition gotoDestination, StaticString tag, bool generateArmyLeader = false, bool checkIfCityTile = true, bool checkMovementPoints = true) : base(empireIndex)
	{
		this.GarrisonGuid = cityGuid;
		this.TransferedUnitGUIDs = transferedUnitGuids;
		this.ArmyWorldPosition = armyPosition;
		this.GenerateArmyLeader = generateArmyLeader;
		this.Tag = tag;
		this.GoToDestination = gotoDestination;
		this.CheckIfCityTile = checkIfCityTile;
		this.CheckMovementPoints = checkMovementPoints;
	}

	/// <summary>
	/// Chains to the full constructor. The three flags keep their defaults (no leader, city-tile
	/// check on, movement-point check on) unless the caller overrides them.
	/// </summary>
	public OrderTransferGarrisonToNewArmy(int empireIndex, GameEntityGUID cityGuid, GameEntityGUID[] transferedUnitGuids, WorldPosition armyPosition, StaticString tag, bool generateArmyLeader = false, bool checkIfCityTile = true, bool checkMovementPoints = true) : this(empireIndex, cityGuid, transferedUnitGuids, armyPosition, WorldPosition.Invalid, tag, generateArmyLeader, checkIfCityTile, checkMovementPoints)
	{
	}

	public static StaticString AuthenticationPath = "DepartmentOfIndustry/OrderTransferGarrisonToNewArmy";

	[Order.Flow(Order.Control.Mutable)]
	public StaticString Tag { get; private set; }

	[Order.Flow(Order.Control.Immutable)]
	public GameEntityGUID ArmyGuid { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public WorldPosition ArmyWorldPosition { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID GarrisonGuid { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public bool GenerateArmyLeader { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public WorldPosition GoToDestination { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public bool CheckIfCityTile { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public bool CheckMovementPoints { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderTransferGarrisonToNewArmy.AuthenticationPath;
		}
	}

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID[] TransferedUnitGUIDs { get; set; }

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.ArmyGuid);
		writer.Write(this.ArmyWorldPosition.Row);
		writer.Write(this.ArmyWorldPosition.Column);
		writer.Write(this.GarrisonGuid);
		writer.Write(this.GenerateArmyLeader);
		// The unit array must be non-null. It is written as an Int32 count followed by each id, so
		// three units give a count of 3 and then three 64-bit ids.
		writer.Write(this.TransferedUnitGUIDs.Length);
		for (int i = 0; i < this.TransferedUnitGUIDs.Length; i++)
		{
			writer.Write(this.TransferedUnitGUIDs[i]);
		}
		// The tag comes after the unit list and before the destination. Unpack reads it back as a
		// string and wraps it in a new StaticString.
		writer.Write(this.Tag);
		writer.Write(this.GoToDestination.Row);
		writer.Write(this.GoToDestination.Column);
		writer.Write(this.CheckIfCityTile);
		writer.Write(this.CheckMovementPoints);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.ArmyGuid = reader.ReadUInt64();
		short row = reader.ReadInt16();
		short column = reader.ReadInt16();
		this.ArmyWorldPosition = new WorldPosition(row, column);
		this.GarrisonGuid = reader.ReadUInt64();
		this.GenerateArmyLeader = reader.ReadBoolean();
		// The array is sized from the count Pack wrote, so the loop below consumes exactly that
		// many ids before the tag is read.
		this.TransferedUnitGUIDs = new GameEntityGUID[reader.ReadInt32()];
		for (int i = 0; i < this.TransferedUnitGUIDs.Length; i++)
		{
			this.TransferedUnitGUIDs[i] = reader.ReadUInt64();
		}
		this.Tag = new StaticString(reader.ReadString());
		row = reader.ReadInt16();
		column = reader.ReadInt16();
		this.GoToDestination = new WorldPosition(row, column);
		this.CheckIfCityTile = reader.ReadBoolean();
		this.CheckMovementPoints = reader.ReadBoolean();
	}

	public override string ToString()
	{
		return base.ToString() + string.Format(", empire: {0}, units {1}, from: {2}, to: {3} at {4}, tag: {5}, generate leader: {6}", new object[]
		{
			this.EmpireIndex,
			this.TransferedUnitGUIDs.ToList<GameEntityGUID>().ToString((GameEntityGUID input) => input.ToString(), ",", string.Empty),
			this.GarrisonGuid,
			this.ArmyGuid,
			this.ArmyWorldPosition,
			this.Tag,
			this.GenerateArmyLeader
		});
	}
}
