using System.IO;

/// <summary>
/// Packs the infiltration data of an order given through an infiltrated city: the city, the
/// action, its costs and the anti-spy result.
/// </summary>
public static class IOrderByInfiltrationExtension
{
	public static void Pack(IOrderByInfiltration order, BinaryWriter writer)
	{
		writer.Write(order.InfiltratedCityGUID);
		writer.Write(order.InfiltrationActionName ?? string.Empty);
		ConstructionCost[] costs = order.InfiltrationCosts ?? new ConstructionCost[0];
		writer.Write(costs.Length);
		foreach (ConstructionCost cost in costs)
		{
			cost.Serialize(writer);
		}
		writer.Write((int)order.AntiSpyResult);
		writer.Write(order.AntiSpyParameter);
	}

	public static void Unpack(IOrderByInfiltration order, BinaryReader reader)
	{
		order.InfiltratedCityGUID = reader.ReadUInt64();
		order.InfiltrationActionName = reader.ReadString();
		order.InfiltrationCosts = new ConstructionCost[reader.ReadInt32()];
		for (int index = 0; index < order.InfiltrationCosts.Length; index++)
		{
			order.InfiltrationCosts[index] = new ConstructionCost();
			order.InfiltrationCosts[index].Deserialize(reader);
		}
		order.AntiSpyResult = (DepartmentOfIntelligence.AntiSpyResult)reader.ReadInt32();
		order.AntiSpyParameter = reader.ReadSingle();
	}
}
