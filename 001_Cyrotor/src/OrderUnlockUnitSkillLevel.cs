/*
 * Asks to raise a unit's named skill to a given level. It serializes as the unit's 64-bit id, the
 * skill name as a string, then the level as an Int32.
 */
using System.IO;

public class OrderUnlockUnitSkillLevel : Order
{
	public OrderUnlockUnitSkillLevel(int empireIndex, GameEntityGUID unitGuid, StaticString unitSkillName, int unitSkillLevel) : base(empireIndex)
	{
		this.UnitGuid = unitGuid;
		this.UnitSkillName = unitSkillName;
		this.UnitSkillLevel = unitSkillLevel;
	}

	public static StaticString AuthenticationPath = "DepartmentOfEducation/OrderUnlockUnitSkillLevel";

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID UnitGuid { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public StaticString UnitSkillName { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public int UnitSkillLevel { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderUnlockUnitSkillLevel.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.UnitGuid);
		// The name is written in its string form, and Unpack assigns the string it reads back to
		// the StaticString property.
		writer.Write(this.UnitSkillName.ToString());
		writer.Write(this.UnitSkillLevel);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.UnitGuid = reader.ReadUInt64();
		this.UnitSkillName = reader.ReadString();
		this.UnitSkillLevel = reader.ReadInt32();
	}
}
