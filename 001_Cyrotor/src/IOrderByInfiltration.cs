/*
 * Declares the settable infiltration data an order carries: the target city GUID, an action name,
 * construction costs, an anti-spy result and a float parameter.
 */
using Cyrotor.Unity.Game;

public interface IOrderByInfiltration
{
    GameEntityGUID InfiltratedCityGUID { get; set; }

    string InfiltrationActionName { get; set; }

    ConstructionCost[] InfiltrationCosts { get; set; }

    DepartmentOfIntelligence.AntiSpyResult AntiSpyResult { get; set; }

    float AntiSpyParameter { get; set; }
}
