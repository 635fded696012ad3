/*
 * Sets the base rules for actions a garrison can take: the costs, the prerequisites, and the
 * checks that decide whether an action may run. Callers ask CanExecute, which adds a failure key
 * to the passed list at the first check that fails. They then call Execute, which posts nothing at
 * this level and is overridden by subclasses. Action-point costs are checked against an object's
 * maximum minus its spent points. Resource costs are merged per resource by
 * ComputeConstructionCost, and CheckCosts compares them with the empire's stocks.
 * SpendSomeNumberOfActionPoints is the static helper that charges points.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public class GarrisonAction : ConstructibleElement
{
    /// <summary>
    /// Shared category string; the constructor also uses it as the tooltip class.
    /// </summary>
    public static readonly string ReadonlyCategory = "GarrisonAction";

    /// <summary>
    /// Failure keys that CanExecute and its overrides add to the caller's list, each naming the
    /// check that failed.
    /// </summary>
    public static readonly StaticString NoCanDoWhileNotEnoughActionPointsLeft = "GarrisonNotEnoughActionPoints";

    public static readonly StaticString NoCanDoWhileSystemError = "GarrisonActionSystemError";

    public static readonly StaticString NoCanDoWhileHidden = "GarrisonActionHidden";

    public static readonly StaticString NoCanDoWhileLockedInBattle = "GarrisonLockedInBattle";

    public static readonly StaticString NoCanDoWhileCannotAffordCosts = "GarrisonActionCannotAfford";

    public static readonly StaticString NoCanDoWhileTutorial = "GarrisonActionTutorialLocked";

    public static readonly StaticString NoCanDoWhileToggledOn = "GarrisonActionToggledOn";

    /// <summary>
    /// Static, so one list is shared by all garrison actions.
    /// </summary>
    public static List<StaticString> FailureFlags = new List<StaticString>();

    public GarrisonAction()
    {
        this.Category = GarrisonAction.ReadonlyCategory;
        this.DefaultClass = "ClassEmpire";
        this.TooltipClass = GarrisonAction.ReadonlyCategory;
        // Starts with an empty cost array, so cost queries and loops have an array to read before
        // any costs are set.
        this.Costs = new IConstructionCost[0];
    }

    [XmlElement]
    public string AnimationParameterName { get; set; }

    [XmlElement]
    public string AnimationParameterType { get; set; }

    [XmlElement]
    public string WorldFX { get; set; }

    public IConstructionCost[] ResourceCosts
    {
        get
        {
            // Every cost entry except those named ActionPoint, matched by name and kept in their
            // original order.
            return Costs.Where((IConstructionCost m) => m.ResourceName != "ActionPoint").ToArray<IConstructionCost>();
        }
    }

    public IConstructionCost[] ActionPointCosts
    {
        get
        {
            // Only the ActionPoint entries, the complement of ResourceCosts.
            return Costs.Where((IConstructionCost m) => m.ResourceName == "ActionPoint").ToArray<IConstructionCost>();
        }
    }

    /// <summary>
    /// Adds the amount to spent action points. For a garrison, each unit's base value is raised by
    /// the same amount: a unit that has spent 1 point and is charged 2 gets a base of 3. Any other
    /// wrapper is charged only when its spent-points property exists and its descriptor's
    /// composition is None.
    /// </summary>
    public static void SpendSomeNumberOfActionPoints(IGameEntity gameEntity, float numberOfActionPointsToSpend)
    {
        if (gameEntity == null)
        {
            throw new ArgumentNullException("gameEntity");
        }
        if (numberOfActionPointsToSpend < 0f)
        {
            throw new ArgumentOutOfRangeException("actionPoints");
        }
        // Zero is a no-op; negative amounts are rejected above.
        if (numberOfActionPointsToSpend > 0f)
        {
            if (gameEntity is Garrison)
            {
                Garrison garrison = (Garrison)gameEntity;
                for (int i = 0; i < garrison.Units.Count(); i++)
                {
                    Unit unit = garrison.Units.ElementAt(i);
                    float actionPointsSpent = unit.GetPropertyValue(SimulationProperties.ActionPointsSpent);
                    actionPointsSpent += numberOfActionPointsToSpend;
                    unit.SetPropertyBaseValue(SimulationProperties.ActionPointsSpent, actionPointsSpent);
                }
                // Refreshes once, after every unit has been charged.
                garrison.Refresh(false);
            }
            else if (gameEntity is SimulationObjectWrapper)
            {
                SimulationObjectWrapper simulationObjectWrapper = (SimulationObjectWrapper)gameEntity;
                SimulationProperty property = simulationObjectWrapper.SimulationObject.GetProperty(SimulationProperties.ActionPointsSpent);
                // A property without a descriptor, or with a composition other than None, is left
                // untouched.
                if (property != null && property.PropertyDescriptor != null && property.PropertyDescriptor.Composition == SimulationPropertyComposition.None)
                {
                    float actionPointsSpent = property.Value;
                    actionPointsSpent += numberOfActionPointsToSpend;
                    simulationObjectWrapper.SetPropertyBaseValue(SimulationProperties.ActionPointsSpent, actionPointsSpent);
                }
            }
        }
    }

    /// <summary>
    /// Return if the <c>GarrisonAction</c> is triggerable.
    /// </summary>
    /// <param name="garrison">The queried garrison.</param>
    /// <returns><c>true</c> if the <c>GarrisonAction</c> is triggerable; otherwise <c>false</c>.</returns>
    public virtual bool CanExecute(Garrison garrison, ref List<StaticString> failureFlags, params object[] parameters)
    {
        // Checks run in a fixed order, each failure adding one key and returning false: first a
        // garrison whose empire is a major empire, then prerequisites, then costs.
        if (garrison == null || garrison.Empire == null || !(garrison.Empire is MajorEmpire))
        {
            failureFlags.Add(GarrisonAction.NoCanDoWhileSystemError);
            return false;
        }
        if (!this.CheckPrerequisites(garrison))
        {
            failureFlags.Add(GarrisonAction.NoCanDoWhileHidden);
            return false;
        }
        // Resource costs are tested only when the named downloadable content is shared; otherwise
        // affordability is not checked here.
        if (Services.GetService<IDownloadableContentService>().IsShared(DownloadableContent20.ReadOnlyName) && !this.CheckCosts(garrison))
        {
            failureFlags.Add(GarrisonAction.NoCanDoWhileCannotAffordCosts);
            return false;
        }
        // A tutorial lock only adds its key and the method still returns true, so callers that
        // care must read the list. The lookup key is the action's runtime type name; a missing
        // entry, game or service allows the action.
        if (TutorialManager.IsActivated)
        {
            IGameService gameService = Services.GetService<IGameService>();
            if (gameService != null && gameService.Game != null && gameService.Game is Game)
            {
                ITutorialService tutorialService = ((Game)gameService.Game).Services.GetService<ITutorialService>();
                bool allowedByTutorial = false;
                if (tutorialService != null && tutorialService.TryGetValue<bool>(base.GetType().ToString(), out allowedByTutorial) && !allowedByTutorial)
                {
                    failureFlags.Add(GarrisonAction.NoCanDoWhileTutorial);
                }
            }
        }
        return true;
    }

    public virtual StaticString MouseCursorKey()
    {
        return null;
    }

    /// <summary>
    /// Like CanExecute without the system and cost checks: false only when prerequisites fail or
    /// the tutorial entry for this type is present and false.
    /// </summary>
    public virtual bool MayExecuteSomewhereLater(Garrison garrison)
    {
        if (!this.CheckPrerequisites(garrison))
        {
            return false;
        }
        if (TutorialManager.IsActivated)
        {
            IGameService gameService = Services.GetService<IGameService>();
            if (gameService != null && gameService.Game != null && gameService.Game is Game)
            {
                ITutorialService tutorialService = ((Game)gameService.Game).Services.GetService<ITutorialService>();
                bool allowedByTutorial = false;
                if (tutorialService != null && tutorialService.TryGetValue<bool>(base.GetType().ToString(), out allowedByTutorial) && !allowedByTutorial)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The base version posts no order and returns a null ticket; subclasses override it to post
    /// their orders.
    /// </summary>
    public virtual void Execute(Garrison garrison, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
    {
        ticket = null;
    }

    /// <summary>
    /// Convenience overload that discards the ticket and passes no ticket handler.
    /// </summary>
    public virtual void Execute(Garrison garrison, PlayerController playerController, params object[] parameters)
    {
        Ticket ticket;
        this.Execute(garrison, playerController, out ticket, null, parameters);
    }

    /// <summary>
    /// By default the description is returned unchanged.
    /// </summary>
    public virtual string FormatDescription(string description)
    {
        return description;
    }

    public float GetCostInActionPoints()
    {
        return this.GetCostForResource(Unit.ResourceNameActionPoint);
    }

    /// <summary>
    /// Sums every cost entry with this resource name, so duplicates add up: ActionPoint entries of
    /// 1 and 2 give 3. A null cost array or no match gives 0. Values come from GetValue without a
    /// context object, unlike ComputeConstructionCost.
    /// </summary>
    public float GetCostForResource(string resource)
    {
        if (this.Costs != null)
        {
            float result = 0f;
            for (int i = 0; i < this.Costs.Length; i++)
            {
                IConstructionCost constructionCost = this.Costs[i];
                if (constructionCost.ResourceName == resource)
                {
                    result += constructionCost.GetValue();
                }
            }
            return result;
        }
        return 0f;
    }

    /// <summary>
    /// By default no event concerns the action; overrides opt in.
    /// </summary>
    public virtual bool IsConcernedByEvent(Event gameEvent, Garrison garrison)
    {
        return false;
    }

    public virtual bool IsConcernedByResource(Garrison garrison, StaticString resourcePropertyName)
    {
        return false;
    }

    /// <summary>
    /// Passes when the action costs no points, or when the points still available (maximum minus
    /// spent) cover the cost. A cost of 2 with a maximum of 5 and 4 spent leaves 1, so it fails.
    /// </summary>
    protected bool CheckActionPointsPrerequisites(SimulationObjectWrapper context)
    {
        if (context == null)
        {
            throw new ArgumentNullException("context");
        }
        float costInActionPoints = this.GetCostInActionPoints();
        if (costInActionPoints > 0f)
        {
            float maximumActionPoints = context.GetPropertyValue(SimulationProperties.MaximumNumberOfActionPoints);
            float actionPointsSpent = context.GetPropertyValue(SimulationProperties.ActionPointsSpent);
            if (costInActionPoints > maximumActionPoints - actionPointsSpent)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Every prerequisite must pass against the context's simulation object. It stops at the first
    /// failure, and a null or empty list passes.
    /// </summary>
    protected bool CheckPrerequisites(SimulationObjectWrapper context)
    {
        if (this.Prerequisites == null || this.Prerequisites.Length == 0)
        {
            return true;
        }
        int i = 0;
        int prerequisiteCount = this.Prerequisites.Length;
        while (i < prerequisiteCount)
        {
            if (!this.Prerequisites[i].Check(context.SimulationObject))
            {
                return false;
            }
            i++;
        }
        return true;
    }

    /// <summary>
    /// Checks each cost with a non-empty name other than ActionPoint against the empire's treasury,
    /// using the total for that name, so a resource listed twice is checked twice with the same
    /// total. A zero total is skipped; a failed stock lookup logs a warning and fails.
    /// </summary>
    protected bool CheckResourcesPrerequisites(Garrison garrison)
    {
        if (garrison == null)
        {
            throw new ArgumentNullException("garrison");
        }
        Empire empire = garrison.Empire;
        Diagnostics.Assert(empire != null);
        for (int i = 0; i < this.Costs.Length; i++)
        {
            IConstructionCost constructionCost = this.Costs[i];
            string resourceName = (string)constructionCost.ResourceName;
            if (!string.IsNullOrEmpty(resourceName))
            {
                if (!resourceName.Equals((string)DepartmentOfTheTreasury.Resources.ActionPoint))
                {
                    float costForResource = this.GetCostForResource(resourceName);
                    if (costForResource != 0f)
                    {
                        DepartmentOfTheTreasury departmentOfTheTreasury = empire.GetAgency<DepartmentOfTheTreasury>();
                        float stockValue;
                        if (!departmentOfTheTreasury.TryGetResourceStockValue(empire.SimulationObject, resourceName, out stockValue, false))
                        {
                            Diagnostics.LogWarning("Could not get the resource '{0}' stock value.", new object[] { resourceName });
                            return false;
                        }
                        if (!departmentOfTheTreasury.CanAfford(costForResource, resourceName))
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    public virtual bool CanAffordActionPoints(Garrison garrison)
    {
        return this.CheckActionPointsPrerequisites(garrison);
    }

    public virtual bool CanAfford(Garrison garrison)
    {
        return this.CheckCosts(garrison);
    }

    /// <summary>
    /// Builds one entry per resource from Instant costs only, leaving out action points. Values are
    /// evaluated against the owning empire's simulation object and summed: instant costs of 10 and
    /// 5 for one resource give a single entry of 15.
    /// </summary>
    public List<ConstructionCost> ComputeConstructionCost(Garrison garrison)
    {
        List<ConstructionCost> list = new List<ConstructionCost>();
        if (this.Costs != null && this.Costs.Length > 0)
        {
            foreach (IConstructionCost current in from constructionCost in this.Costs
                                                  where constructionCost.Instant == true
                                                  select constructionCost)
            {
                IConstructionCost rawConstructionCost = current;
                if (!rawConstructionCost.ResourceName.Equals(DepartmentOfTheTreasury.Resources.ActionPoint))
                {
                    // Merging by resource name keeps each resource to one entry in the result.
                    ConstructionCost mergedConstructionCost = list.FirstOrDefault((ConstructionCost constructionCost) => constructionCost.ResourceName == rawConstructionCost.ResourceName);
                    if (mergedConstructionCost == null)
                    {
                        mergedConstructionCost = new ConstructionCost(rawConstructionCost.ResourceName, 0f, true, false);
                        list.Add(mergedConstructionCost);
                    }
                    mergedConstructionCost.Value += rawConstructionCost.GetValue(garrison.Empire.SimulationObject);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// For each merged cost, finds where the resource's stock is held and fails as soon as that
    /// stock is below the cost. Resources with no definition, no location entries or no resolved
    /// stock object are not checked, so they count as affordable.
    /// </summary>
    protected virtual bool CheckCosts(Garrison garrison)
    {
        bool result = true;
        List<ConstructionCost> list = this.ComputeConstructionCost(garrison);
        IDatabase<ResourceDefinition> database = Databases.GetDatabase<ResourceDefinition>(false);
        for (int i = 0; i < list.Count; i++)
        {
            float value = list[i].GetValue();
            StaticString resourceName = list[i].ResourceName;
            if (!resourceName.Equals(DepartmentOfTheTreasury.Resources.ActionPoint))
            {
                ResourceDefinition resourceDefinition;
                if (database.TryGetValue(resourceName, out resourceDefinition) && resourceDefinition.ResourceLocationDefinitions != null && resourceDefinition.ResourceLocationDefinitions.Length > 0)
                {
                    SimulationObject simulationObject = null;
                    SimulationObject fallbackSimulationObject = null;
                    StaticString resourceStockPropertyName = StaticString.Empty;
                    for (int j = 0; j < resourceDefinition.ResourceLocationDefinitions.Length; j++)
                    {
                        ResourceLocationDefinition resourceLocationDefinition = resourceDefinition.ResourceLocationDefinitions[j];
                        if (resourceLocationDefinition != null && resourceLocationDefinition.LocationPath != null)
                        {
                            // Location paths are resolved from the top of the simulation tree, so
                            // the code first walks up from the empire to its root.
                            SimulationObject rootSimulationObject = garrison.Empire.SimulationObject;
                            while (rootSimulationObject.Parent != null)
                            {
                                rootSimulationObject = rootSimulationObject.Parent;
                            }
                            SimulationObject[] validatedObjects = resourceLocationDefinition.LocationPath.GetValidatedObjects(rootSimulationObject, Cyrotor.Path.PathNavigatorSemantic.Default);
                            if (validatedObjects != null && validatedObjects.Length != 0)
                            {
                                // The first path that resolves to a single object becomes the
                                // fallback, and if that object is the empire it is used at once.
                                // Otherwise a path is used only when its objects include the
                                // empire, which replaces the fallback and its stock property name.
                                if (validatedObjects.Length == 1 && fallbackSimulationObject == null)
                                {
                                    fallbackSimulationObject = validatedObjects[0];
                                    resourceStockPropertyName = resourceLocationDefinition.ResourceStockPropertyName;
                                    if (fallbackSimulationObject == garrison.Empire.SimulationObject)
                                    {
                                        simulationObject = garrison.Empire.SimulationObject;
                                        break;
                                    }
                                }
                                else if (validatedObjects.Contains(garrison.Empire.SimulationObject))
                                {
                                    simulationObject = garrison.Empire.SimulationObject;
                                    resourceStockPropertyName = resourceLocationDefinition.ResourceStockPropertyName;
                                    break;
                                }
                            }
                        }
                    }
                    if (simulationObject == null && fallbackSimulationObject != null)
                    {
                        simulationObject = fallbackSimulationObject;
                    }
                    if (simulationObject != null && !StaticString.IsNullOrEmpty(resourceStockPropertyName))
                    {
                        float propertyValue = simulationObject.GetPropertyValue(resourceStockPropertyName);
                        // Only strictly less fails, so a stock equal to the cost passes.
                        if (propertyValue < value)
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return result;
    }
}
