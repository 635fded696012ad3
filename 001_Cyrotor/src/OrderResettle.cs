/*
 * Carries an empire's request that one army perform a named army action. The army GUID is
 * serialised first, followed by the action name.
 */
using System.IO;
using Cyrotor;

/// <summary>
/// An army's settlers found a city where the army stands, for the resettle action.
/// </summary>
public class OrderResettle : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfTheInterior/OrderResettle";

	public OrderResettle(int empireIndex, GameEntityGUID armyGuid, StaticString armyActionName) : base(empireIndex)
	{
		this.ArmyGuid = armyGuid;
		this.ArmyActionName = armyActionName;
	}

	[Order.Flow(Order.Control.Client)]
	public GameEntityGUID ArmyGuid { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public StaticString ArmyActionName { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderResettle.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.ArmyGuid);
		// The name is turned into a plain string before it is written. Unpack reads it with
		// ReadString and stores it back as a StaticString, so the name travels as text.
		writer.Write(this.ArmyActionName.ToString());
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.ArmyGuid = reader.ReadUInt64();
		this.ArmyActionName = reader.ReadString();
	}
}
