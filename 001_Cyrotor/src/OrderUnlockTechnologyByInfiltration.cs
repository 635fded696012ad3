/*
 * Requests that one or more technologies be unlocked through an infiltrated city, and serializes
 * the request together with its infiltration data. Unlike OrderTransferResourcesByInfiltration,
 * this order packs the infiltration block before the base order fields. Unpack reads in that same
 * order, so the two methods must stay in step.
 */
using System;
using System.IO;

public class OrderUnlockTechnologyByInfiltration : Order, IOrderByInfiltration
{
	/// <summary>
	/// Rejects a null or empty name and wraps it in a one-element array.
	/// </summary>
	public OrderUnlockTechnologyByInfiltration(int empireIndex, string infiltrationActionName, GameEntityGUID cityGuid, string technologyDefinitionName) : base(empireIndex)
	{
		if (string.IsNullOrEmpty(technologyDefinitionName))
		{
			throw new ArgumentNullException("technologyDefinitionName");
		}
		this.InfiltratedCityGUID = cityGuid;
		this.InfiltrationActionName = infiltrationActionName;
		this.TechnologyDefinitionNames = new StaticString[]
		{
			technologyDefinitionName
		};
	}

	/// <summary>
	/// Takes the name array as given, without checks, and leaves InfiltrationActionName unset.
	/// </summary>
	public OrderUnlockTechnologyByInfiltration(int empireIndex, GameEntityGUID cityGuid, StaticString[] technologyDefinitionNames) : base(empireIndex)
	{
		this.InfiltratedCityGUID = cityGuid;
		this.TechnologyDefinitionNames = technologyDefinitionNames;
	}

	public static readonly StaticString AuthenticationPath = "DepartmentOfScience/OrderUnlockTechnologyByInfiltration";

	public StaticString[] TechnologyDefinitionNames { get; private set; }

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID InfiltratedCityGUID { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public string InfiltrationActionName { get; set; }

	[Order.Flow(Order.Control.MutableOrEmpty)]
	public ConstructionCost[] InfiltrationCosts { get; set; }

	public DepartmentOfIntelligence.AntiSpyResult AntiSpyResult { get; set; }

	public float AntiSpyParameter { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderUnlockTechnologyByInfiltration.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		if (writer == null)
		{
			throw new ArgumentNullException("writer");
		}
		IOrderByInfiltrationExtension.Pack(this, writer);
		base.Pack(writer);
		// The names follow the base fields as an Int32 count, then one string per name. The array
		// must be non-null.
		writer.Write(this.TechnologyDefinitionNames.Length);
		for (int i = 0; i < this.TechnologyDefinitionNames.Length; i++)
		{
			writer.Write(this.TechnologyDefinitionNames[i]);
		}
	}

	public override void Unpack(BinaryReader reader)
	{
		if (reader == null)
		{
			throw new ArgumentNullException("reader");
		}
		IOrderByInfiltrationExtension.Unpack(this, reader);
		base.Unpack(reader);
		int technologyCount = reader.ReadInt32();
		this.TechnologyDefinitionNames = new StaticString[technologyCount];
		for (int i = 0; i < technologyCount; i++)
		{
			// Each string read is stored as a StaticString in the array sized by the count above.
			this.TechnologyDefinitionNames[i] = reader.ReadString();
		}
	}
}
