using System.IO;
using Cyrotor;

/// <summary>
/// An army buys out a terraform device and places it where it stands, for an army action.
/// </summary>
public class OrderBuyoutAndPlaceTerraformationDevice : Order
{
	public static StaticString AuthenticationPath = "DepartmentOfTheInterior/OrderBuyoutAndPlaceTerraformationDevice";

	public OrderBuyoutAndPlaceTerraformationDevice(int empireIndex, GameEntityGUID armyGuid, StaticString armyActionName, StaticString terraformDeviceDefinitionName) : base(empireIndex)
	{
		this.ArmyGuid = armyGuid;
		this.ArmyActionName = armyActionName;
		this.TerraformDeviceDefinitionName = terraformDeviceDefinitionName;
	}

	[Order.Flow(Order.Control.Client)]
	public GameEntityGUID ArmyGuid { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public StaticString ArmyActionName { get; private set; }

	[Order.Flow(Order.Control.Client)]
	public StaticString TerraformDeviceDefinitionName { get; private set; }

	/// <summary>
	/// Gets or sets the GUID of the device, which the server gives.
	/// </summary>
	[Order.Flow(Order.Control.Both)]
	public GameEntityGUID TerraformDeviceGUID { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderBuyoutAndPlaceTerraformationDevice.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.ArmyGuid);
		writer.Write(this.ArmyActionName.ToString());
		writer.Write(this.TerraformDeviceDefinitionName.ToString());
		writer.Write(this.TerraformDeviceGUID);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.ArmyGuid = reader.ReadUInt64();
		this.ArmyActionName = reader.ReadString();
		this.TerraformDeviceDefinitionName = reader.ReadString();
		this.TerraformDeviceGUID = reader.ReadUInt64();
	}
}
