/*
 * Carries one empire's request to place a hero in a garrison, both named by GUID. Pack writes the
 * two GUIDs after the base Order fields, and Unpack reads them back in the same order, so the two
 * methods must change together. Path returns the one authentication path shared by every instance.
 */
using System.IO;
using Cyrotor;

/// <summary>
/// An empire assigns one of its heroes to one of its garrisons (an army or a city).
/// </summary>
public class OrderChangeHeroAssignment : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfEducation/OrderChangeHeroAssignment";

	public OrderChangeHeroAssignment(int empireIndex, GameEntityGUID heroGUID, GameEntityGUID garrisonGUID) : base(empireIndex)
	{
		this.HeroGUID = heroGUID;
		this.GarrisonGUID = garrisonGUID;
	}

	[Order.Flow(Order.Control.Client)]
	public GameEntityGUID HeroGUID { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public GameEntityGUID GarrisonGUID { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderChangeHeroAssignment.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.HeroGUID);
		writer.Write(this.GarrisonGUID);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.HeroGUID = reader.ReadUInt64();
		this.GarrisonGUID = reader.ReadUInt64();
	}
}
