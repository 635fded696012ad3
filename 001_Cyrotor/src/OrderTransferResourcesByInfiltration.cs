/*
 * Adds infiltration data to a resource transfer. The spied city's id is stored in the base class's
 * context id, so it travels in that slot, and the infiltration fields are packed after all the
 * base fields.
 */
using System.IO;

public class OrderTransferResourcesByInfiltration : OrderTransferResources, IOrderByInfiltration
{
	public OrderTransferResourcesByInfiltration(int empireIndex, string resourceName, float amount, GameEntityGUID spiedCityGuid, string infiltrationActionName) : base(empireIndex, resourceName, amount, (ulong)spiedCityGuid)
	{
		this.InfiltrationActionName = infiltrationActionName;
	}

	public GameEntityGUID InfiltratedCityGUID
	{
		get
		{
			return this.ContextGUID;
		}
		set
		{
			this.ContextGUID = value;
		}
	}

	public string InfiltrationActionName { get; set; }

	public ConstructionCost[] InfiltrationCosts { get; set; }

	public DepartmentOfIntelligence.AntiSpyResult AntiSpyResult { get; set; }

	public float AntiSpyParameter { get; set; }

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		IOrderByInfiltrationExtension.Pack(this, writer);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		// Mirrors Pack: the base fields come first, then the infiltration data.
		IOrderByInfiltrationExtension.Unpack(this, reader);
	}
}
