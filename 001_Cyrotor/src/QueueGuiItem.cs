using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// A construction of a queue, as the GUI shows it, with the turns it takes.
/// </summary>
public class QueueGuiItem : MonoBehaviour
{
	/// <summary>
	/// Works out the turns a construction takes: a turn when the empire's stocks pay its costs,
	/// once the constructions before it in the queue have taken their share (the surplus they
	/// leave is kept, by resource); never (int.MaxValue) when they cannot, as nothing adds to the
	/// stocks while it waits. The cost is the sum of its costs.
	/// </summary>
	public static void GetConstructionTurnInfos(City city, Construction construction, List<ConstructionResourceStock> previousConstructionSurplus, out int worstNumberOfTurn, out float worstTime, out float cost, out bool checkPrerequisites)
	{
		worstNumberOfTurn = 0;
		cost = 0f;
		checkPrerequisites = DepartmentOfTheTreasury.CheckConstructiblePrerequisites(city.Empire, construction.ConstructibleElement, ConstructionFlags.None);
		DepartmentOfTheTreasury departmentOfTheTreasury = city.Empire.GetAgency<DepartmentOfTheTreasury>();
		foreach (IConstructionCost constructionCost in construction.ConstructibleElement.Costs ?? new IConstructionCost[0])
		{
			float value = constructionCost.GetValue(city.SimulationObject);
			cost += value;
			ConstructionResourceStock stock = previousConstructionSurplus.FirstOrDefault((ConstructionResourceStock item) => item.ResourceName == constructionCost.ResourceName);
			if (stock == null)
			{
				float stockValue;
				departmentOfTheTreasury.TryGetResourceStockValue(city.Empire.SimulationObject, constructionCost.ResourceName, out stockValue, true);
				stock = new ConstructionResourceStock(constructionCost.ResourceName, stockValue);
				previousConstructionSurplus.Add(stock);
			}
			if (stock.Stock < value)
			{
				worstNumberOfTurn = int.MaxValue;
			}
			else
			{
				stock.Stock -= value;
				worstNumberOfTurn = Mathf.Max(worstNumberOfTurn, 1);
			}
		}
		worstTime = (float)worstNumberOfTurn;
	}

	public static string FormatNumberOfTurns(int numberOfTurns)
	{
		return numberOfTurns.ToString(CultureInfo.InvariantCulture);
	}
}
