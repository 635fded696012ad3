/*
 * Charges population for a construction by turning it into an amount of city growth stock. Only
 * the SimulationObject overload of GetValue does this conversion. The overloads without a
 * simulation object return 0. The resource is always city growth, and the cost is never instant
 * but completes instantly.
 */
using Cyrotor.Unity.Simulation;
using System.IO;
using System.Xml.Serialization;
using Cyrotor.Unity.Simulation.Advanced;

public class PopulationConstructionCost : Cyrotor.IO.IBinarySerializable, IConstructionCost
{
	/// <summary>
	/// Keeps the city's fractional progress toward its next population point across the loss.
	/// Worked example, assuming growth limits of 100 at population 5, 150 at 6, 40 at 3 and 70 at
	/// 4. With a stock of 125 and a cost of 2, progress is 0.5 and the target is 40 + 0.5 * 30 +
	/// 0.01 = 55.01. The result is 125 - 55.01 = 69.99.
	/// </summary>
	public static float TransformPopulationCostToGrowth(Cyrotor.Unity.Simulation.SimulationObject simulationObject, float populationCost)
	{

		float population = simulationObject.GetPropertyValue(SimulationProperties.Population);
		float growthStock = simulationObject.GetPropertyValue(SimulationProperties.CityGrowthStock);
		float remainingPopulation = population - populationCost;
		// A cost that would take population to zero or below returns float.MaxValue instead of a
		// growth amount.
		if (remainingPopulation <= 0f)
		{
			return float.MaxValue;
		}
		float nextGrowthLimit = DepartmentOfTheInterior.ComputeGrowthLimit(simulationObject, population + 1f);
		float growthLimit = DepartmentOfTheInterior.ComputeGrowthLimit(simulationObject, population);
		float progress = (growthStock - growthLimit) / (nextGrowthLimit - growthLimit);
		float targetGrowthLimit = DepartmentOfTheInterior.ComputeGrowthLimit(simulationObject, remainingPopulation);
		float targetNextGrowthLimit = DepartmentOfTheInterior.ComputeGrowthLimit(simulationObject, remainingPopulation + 1f);
		float targetGrowthStock = targetGrowthLimit + progress * (targetNextGrowthLimit - targetGrowthLimit);
		// The small margin pushes the target stock slightly above the exact threshold.
		targetGrowthStock += 0.01f;
		return growthStock - targetGrowthStock;
	}

	[XmlIgnore]
	public bool Instant
	{
		get
		{
			return false;
		}
	}

	[XmlIgnore]
	public bool InstantOnCompletion
	{
		get
		{
			return true;
		}
	}

	[XmlIgnore]
	public Cyrotor.StaticString ResourceName
	{
		get
		{
			return DepartmentOfTheTreasury.Resources.CityGrowth;
		}
	}

	[XmlText]
	public float PopulationValue { get; set; }

	public PopulationConstructionCost()
	{

	}

	public PopulationConstructionCost(float populationValue)
	{
		this.PopulationValue = populationValue;
	}

	public IConstructionCost Clone()
	{
		return new PopulationConstructionCost(this.PopulationValue);
	}

	public float GetValue()
	{
		return 0f;
	}

	public float GetValue(SimulationObject simulationObject)
	{
		return TransformPopulationCostToGrowth(simulationObject, this.PopulationValue);
	}

	public float GetValue(InterpreterContext context)
	{
		return 0f;
	}

	public void Deserialize(BinaryReader reader)
	{
		this.PopulationValue = reader.ReadSingle();
	}

	public void Serialize(BinaryWriter writer)
	{
		writer.Write(this.PopulationValue);
	}
}
