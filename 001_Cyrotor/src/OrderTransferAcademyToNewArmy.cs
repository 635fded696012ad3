/*
 * Carries a request to move one hero out of a city's academy into a new army, and turns it into
 * bytes and back for transmission. The constructor fills only the city and hero ids, so the army
 * id and position keep their defaults until something assigns them. Unpack must read the fields in
 * exactly the order Pack wrote them.
 */
using System.IO;

public class OrderTransferAcademyToNewArmy : Order
{
	public OrderTransferAcademyToNewArmy(int empireIndex, GameEntityGUID cityGuid, GameEntityGUID transferedHeroGuid) : base(empireIndex)
	{
		this.GarrisonGuid = cityGuid;
		this.TransferedHeroGUID = transferedHeroGuid;
	}

	public static StaticString AuthenticationPath = "DepartmentOfIndustry/OrderTransferAcademyToNewArmy";

	[Order.Flow(Order.Control.Immutable)]
	public GameEntityGUID ArmyGuid { get; set; }

	[Order.Flow(Order.Control.Immutable)]
	public WorldPosition ArmyWorldPosition { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID GarrisonGuid { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderTransferAcademyToNewArmy.AuthenticationPath;
		}
	}

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID TransferedHeroGUID { get; set; }

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		// Layout is the army id as 64 bits, the position as two 16-bit values (row, then column),
		// then the city id and the hero id; Unpack reads them back in this order.
		writer.Write(this.ArmyGuid);
		writer.Write(this.ArmyWorldPosition.Row);
		writer.Write(this.ArmyWorldPosition.Column);
		writer.Write(this.GarrisonGuid);
		writer.Write(this.TransferedHeroGUID);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.ArmyGuid = reader.ReadUInt64();
		short row = reader.ReadInt16();
		short column = reader.ReadInt16();
		this.ArmyWorldPosition = new WorldPosition(row, column);
		this.GarrisonGuid = reader.ReadUInt64();
		this.TransferedHeroGUID = reader.ReadUInt64();
	}

	public override string ToString()
	{
		return base.ToString() + string.Format(", empire: {0}, hero {1}, from: {2}, to: {3} at {4}, tag: {5}", new object[]
		{
			this.EmpireIndex,
			this.TransferedHeroGUID.ToString(),
			this.GarrisonGuid,
			this.ArmyGuid,
			this.ArmyWorldPosition,
			string.Empty
		});
	}
}
