using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using IxreLin;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

/// <summary>
/// Base for every army action. Failure reasons go into a caller-supplied list as StaticString keys,
/// while the bool result says whether the check stopped early.
/// </summary>
public class ArmyAction : ConstructibleElement
{
	public static readonly string ReadonlyCategory = "ArmyAction";

	public static readonly StaticString NoCanDoWhileSystemError = "ArmyActionSystemError";

	public static readonly StaticString NoCanDoWhileMoving = "ArmyActionMoving";

	public static readonly StaticString NoCanDoWhileHidden = "ArmyActionHidden";

	public static readonly StaticString NoCanDoWhileWorkInProgress = "WIP";

	public static readonly StaticString NoCanDoWhileLockedInBattle = "ArmyLockedInBattle";

	public static readonly StaticString NoCanDoWhileSailsSet = "ArmySetSails";

	public static readonly StaticString NoCanDoWhileNotEnoughActionPointsLeft = "ArmyNotEnoughActionPoints";

	public static readonly StaticString NoCanDoWhileNotEnoughResources = "ArmyActionNotEnoughResources";

	public static readonly StaticString NoCanDoWhileTutorial = "ArmyActionTutorialLocked";

	public static readonly StaticString NoCanDoWhileSieging = "ArmyActionSieging";

	public static readonly StaticString NoCanDoWhilePillaging = "ArmyActionPillaging";

	public static readonly StaticString NoCanDoWhileAspirating = "ArmyActionAspirating";

	public static readonly StaticString NoCanDoWhileDismantlingDevice = "ArmyActionDismantlingDevice";

	public static readonly StaticString NoCanDoWhileEarthquaking = "ArmyActionEarthquaking";

	public static readonly StaticString NoCanDoWhileOnFrozenWaterTile = "ArmyActionOnFrozenWaterTile";

	public static readonly StaticString NoCanDoWhileSeafaring = "ArmySeafaring";

	public static readonly StaticString NoCanDoWhileToggledOn = "ArmyActionToggledOn";

	public static readonly StaticString CannotAfford = "ArmyActionCannotAfford";

	public static readonly StaticString NoCanDoWhileCannotAffordCosts = "ArmyActionCannotAfford";

	public static readonly StaticString NoCanDoWhileDismantlingCreepingNode = "ArmyActionDismantlingCreepingNode";

	/// <summary>
	/// Shared static list. Starting aspiration clears it, so it holds no per-army state across
	/// calls.
	/// </summary>
	public static List<StaticString> FailureFlags = new List<StaticString>();

	[XmlElement]
	public string AnimationParameterName
	{
		get;
		set;
	}

	[XmlElement]
	public string AnimationParameterType
	{
		get;
		set;
	}

	[XmlElement]
	public string WorldFX
	{
		get;
		set;
	}

	[XmlAttribute]
	public bool ShowInModalPanel
	{
		get;
		protected set;
	}

	/// <summary>
	/// Every action gets the ArmyAction category and tooltip class, and is shown in the modal panel
	/// unless a subclass clears ShowInModalPanel.
	/// </summary>
	public ArmyAction()
	{
		this.Category = (StaticString)ArmyAction.ReadonlyCategory;
		this.DefaultClass = (StaticString)"ClassEmpire";
		this.TooltipClass = (StaticString)ArmyAction.ReadonlyCategory;
		this.ShowInModalPanel = true;
	}

	/// <summary>
	/// Adds to ActionPointsSpent rather than lowering a remaining pool. A negative amount throws,
	/// zero does nothing, and an entity that is neither a Garrison nor a SimulationObjectWrapper is
	/// ignored.
	/// </summary>
	public static void SpendSomeNumberOfActionPoints(IGameEntity gameEntity, float numberOfActionPointsToSpend)
	{
		bool flag = gameEntity == null;
		if (flag)
		{
			throw new ArgumentNullException("gameEntity");
		}
		bool flag2 = numberOfActionPointsToSpend < 0f;
		if (flag2)
		{
			throw new ArgumentOutOfRangeException("actionPoints");
		}
		bool flag3 = numberOfActionPointsToSpend > 0f;
		if (flag3)
		{
			bool flag4 = gameEntity is Garrison;
			if (flag4)
			{
				Garrison garrison = (Garrison)gameEntity;
				// A garrison is charged per unit: each unit's spent value rises by the full amount
				// (spent 1, spend 2 gives 3). The garrison is then refreshed so its derived values
				// pick up the change.
				foreach (Unit current in garrison.Units)
				{
					float num = current.GetPropertyValue(SimulationProperties.ActionPointsSpent);
					num += numberOfActionPointsToSpend;
					current.SetPropertyBaseValue(SimulationProperties.ActionPointsSpent, num);
				}
				garrison.Refresh(false);
			}
			else
			{
				bool flag5 = !(gameEntity is SimulationObjectWrapper);
				if (!flag5)
				{
					SimulationObjectWrapper simulationObjectWrapper = (SimulationObjectWrapper)gameEntity;
					SimulationProperty property = simulationObjectWrapper.SimulationObject.GetProperty(SimulationProperties.ActionPointsSpent);
					// The base value is only written when the property exists and uses the default
					// composition. Otherwise the entity is silently left unchanged.
					bool flag6 = property != null && property.PropertyDescriptor != null && property.PropertyDescriptor.Composition == default(SimulationPropertyComposition);
					if (flag6)
					{
						float num2 = property.Value;
						num2 += numberOfActionPointsToSpend;
						simulationObjectWrapper.SetPropertyBaseValue(SimulationProperties.ActionPointsSpent, num2);
					}
				}
			}
		}
	}

	public virtual bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
		// Only armies of a MajorEmpire can act. Anything else is reported as a system error and
		// stops the check.
		bool flag = army == null || army.Empire == null || !(army.Empire is MajorEmpire);
		if (flag)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileSystemError);
			return false;
		}
		// Moving with movement left is recorded but does not end the check, so callers must read
		// failureFlags as well as the return value.
		bool flag2 = army.IsMoving && army.SimulationObject.GetPropertyValue(SimulationProperties.Movement) > 0f;
		if (flag2)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileMoving);
		}
		bool flag3 = !this.CheckPrerequisites(army);
		if (flag3)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		bool isActivated = TutorialManager.IsActivated;
		if (isActivated)
		{
			IGameService service = Services.GetService<IGameService>();
			bool flag4 = service != null && service.Game != null && service.Game is global::Game;
			if (flag4)
			{
				Cyrotor.Unity.Framework.IServiceProvider services = service.Game.Services;
				ITutorialService service2 = services.GetService<ITutorialService>();
				bool flag5 = false;
				// The tutorial lock is keyed by the concrete action type name. A missing key
				// leaves the action unlocked, and an explicit false locks it. It only adds a flag;
				// the result stays true.
				bool flag6 = service2 != null && service2.TryGetValue<bool>((StaticString)base.GetType().ToString(), out flag5) && !flag5;
				if (flag6)
				{
					failureFlags.Add(ArmyAction.NoCanDoWhileTutorial);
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
	/// Looser than CanExecute. Only prerequisites and the tutorial lock count, so movement and
	/// costs do not rule an action out for later.
	/// </summary>
	public virtual bool MayExecuteSomewhereLater(Army army)
	{
		bool flag = !this.CheckPrerequisites(army);
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			bool isActivated = TutorialManager.IsActivated;
			if (isActivated)
			{
				IGameService service = Services.GetService<IGameService>();
				bool flag2 = service != null && service.Game != null && service.Game is global::Game;
				if (flag2)
				{
					Cyrotor.Unity.Framework.IServiceProvider services = service.Game.Services;
					ITutorialService service2 = services.GetService<ITutorialService>();
					bool flag3 = false;
					bool flag4 = service2 != null && service2.TryGetValue<bool>((StaticString)base.GetType().ToString(), out flag3) && !flag3;
					if (flag4)
					{
						result = false;
						return result;
					}
				}
			}
			result = true;
		}
		return result;
	}

	public virtual void Execute(Army army, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
		ticket = null;
	}

	/// <summary>
	/// Convenience overload that discards the ticket and registers no ticket handler.
	/// </summary>
	public virtual void Execute(Army army, PlayerController playerController, params object[] parameters)
	{
		this.Execute(army, playerController, out Ticket ticket, null, parameters);
	}

    public virtual string FormatDescription(string description)
    {
        return description;
    }

    /// <summary>
    /// Sums every cost entry named as the action-point resource, evaluated without an empire
    /// context. Null Costs yields 0.
    /// </summary>
    public float GetCostInActionPoints()
	{
		bool flag = this.Costs != null;
		float result;
		if (flag)
		{
			float num = 0f;
			for (int i = 0; i < this.Costs.Length; i++)
			{
				IConstructionCost constructionCost = this.Costs[i];
				bool flag2 = constructionCost.ResourceName == Unit.ResourceNameActionPoint;
				if (flag2)
				{
					float value = constructionCost.GetValue();
					num += value;
				}
			}
			result = num;
		}
		else
		{
			result = 0f;
		}
		return result;
	}

	/// <summary>
	/// Evaluates matching costs against the empire's simulation object, so empire modifiers apply.
	/// Entries with the same resource name add up.
	/// </summary>
	public float GetCostForResource(string resource, Empire empire)
	{
		bool flag = this.Costs != null;
		float result;
		if (flag)
		{
			float num = 0f;
			for (int i = 0; i < this.Costs.Length; i++)
			{
				IConstructionCost constructionCost = this.Costs[i];
				bool flag2 = constructionCost.ResourceName == (StaticString)resource;
				if (flag2)
				{
					float value = constructionCost.GetValue(empire.SimulationObject);
					num += value;
				}
			}
			result = num;
		}
		else
		{
			result = 0f;
		}
		return result;
	}

	public virtual bool IsConcernedByEvent(Cyrotor.Unity.Event.Event gameEvent, Army army)
	{
		return false;
	}

	public virtual bool IsConcernedByResource(Army army, StaticString resourcePropertyName)
	{
		return false;
	}

	/// <summary>
	/// Passes when cost ≤ maximum − spent. With maximum 3 and spent 2, a cost of 1 passes and a
	/// cost of 2 fails. A zero cost always passes.
	/// </summary>
	protected bool CheckActionPointsPrerequisites(SimulationObjectWrapper context)
	{
		bool flag = context == null;
		if (flag)
		{
			throw new ArgumentNullException("context");
		}
		float costInActionPoints = this.GetCostInActionPoints();
		bool flag2 = costInActionPoints > 0f;
		if (flag2)
		{
			float propertyValue = context.GetPropertyValue(SimulationProperties.MaximumNumberOfActionPoints);
			float propertyValue2 = context.GetPropertyValue(SimulationProperties.ActionPointsSpent);
			bool flag3 = costInActionPoints > propertyValue - propertyValue2;
			if (flag3)
			{
				return false;
			}
		}
	 
		return true;
	}

	protected bool CheckPrerequisites(SimulationObjectWrapper context)
	{
		// No prerequisites means allowed. Otherwise the first failing prerequisite ends the check.
		bool flag = this.Prerequisites == null || this.Prerequisites.Length == 0;
		bool result;
		if (flag)
		{
			result = true;
		}
		else
		{
			for (int i = 0; i < this.Prerequisites.Length; i++)
			{
				bool flag2 = !this.Prerequisites[i].Check(context);
				if (flag2)
				{
					result = false;
					return result;
				}
			}
			result = true;
		}
		return result;
	}

	protected bool CheckResourcesPrerequisites(Army army)
	{
		bool flag = army == null;
		if (flag)
		{
			throw new ArgumentNullException("army");
		}
		Empire empire = army.Empire;
		Cyrotor.Diagnostics.Assert(empire != null);
		for (int i = 0; this.Costs != null && i < this.Costs.Length; i++)
		{
			IConstructionCost constructionCost = this.Costs[i];
			string text = (string)constructionCost.ResourceName;
			// Action points are skipped here because they are checked per army, not against the
			// empire treasury.
			bool flag2 = !string.IsNullOrEmpty(text) && !text.Equals((string)DepartmentOfTheTreasury.Resources.ActionPoint);
			if (flag2)
			{
				float costForResource = this.GetCostForResource(text, army.Empire);
				bool flag3 = costForResource == 0f;
				if (!flag3)
				{
					DepartmentOfTheTreasury agency = empire.GetAgency<DepartmentOfTheTreasury>();
					float num;
					// An unreadable stock is treated as unaffordable and logged.
					bool flag4 = !agency.TryGetResourceStockValue(empire.SimulationObject, text, out num, false);
					if (flag4)
					{
						Cyrotor.Diagnostics.LogWarning("Could not get the resource '{0}' stock value.", new object[]
						{
							text
						});
						return false;
					}
					bool flag5 = !agency.CanAfford(costForResource, text);
					if (flag5)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	public virtual bool CanAfford(Army army)
	{
		return this.CanAfford(army.Empire);
	}

	public virtual bool CanAfford(Empire empire)
	{
		return this.CheckCosts(empire);
	}

	/// <summary>
	/// Only instant costs are included, and action points are excluded. Entries sharing a resource
	/// name are merged, so instant costs of 10 and 5 of one resource give a single entry of 15.
	/// </summary>
	public List<ConstructionCost> ComputeConstructionCost(Empire empire)
	{
		List<ConstructionCost> list = new List<ConstructionCost>();
		bool flag = this.Costs != null && this.Costs.Length > 0;
		if (flag)
		{
			IConstructionCost[] costs = this.Costs;
			foreach (IConstructionCost rawConstructionCost in costs.Where((IConstructionCost cost) => cost.Instant == true))
			{
				bool flag2 = rawConstructionCost.ResourceName.Equals(DepartmentOfTheTreasury.Resources.ActionPoint);
				if (!flag2)
				{
					ConstructionCost constructionCost = list.FirstOrDefault((ConstructionCost ccs) => ccs.ResourceName == rawConstructionCost.ResourceName);
					bool flag3 = constructionCost == null;
					if (flag3)
					{
						constructionCost = new ConstructionCost(rawConstructionCost.ResourceName, 0f, true, false);
						list.Add(constructionCost);
					}
					constructionCost.Value += rawConstructionCost.GetValue(empire.SimulationObject);
				}
			}
		}
		return list;
	}

	protected virtual bool CheckCosts(Empire empire)
	{
		bool flag = true;
		List<ConstructionCost> list = this.ComputeConstructionCost(empire);
		IDatabase<ResourceDefinition> database = Databases.GetDatabase<ResourceDefinition>(false);
		for (int i = 0; i < list.Count; i++)
		{
			float value = list[i].GetValue();
			StaticString resourceName = list[i].ResourceName;
			bool flag2 = resourceName.Equals(DepartmentOfTheTreasury.Resources.ActionPoint);
			if (!flag2)
			{
				ResourceDefinition resourceDefinition;
				// Resources without location definitions are not checked here and count as
				// affordable.
				bool flag3 = database.TryGetValue(resourceName, out resourceDefinition) && resourceDefinition.ResourceLocationDefinitions != null && resourceDefinition.ResourceLocationDefinitions.Length > 0;
				if (flag3)
				{
					SimulationObject simulationObject = null;
					SimulationObject simulationObject2 = null;
					StaticString empty = StaticString.Empty;
					for (int j = 0; j < resourceDefinition.ResourceLocationDefinitions.Length; j++)
					{
						ResourceLocationDefinition resourceLocationDefinition = resourceDefinition.ResourceLocationDefinitions[j];
						bool flag4 = resourceLocationDefinition != null && resourceLocationDefinition.LocationPath != null;
						if (flag4)
						{
							SimulationObject empireObject = empire.SimulationObject;
							// Location paths are evaluated from the root of the simulation tree,
							// not from the empire object.
							while (empireObject.Parent != null)
							{
								empireObject = empireObject.Parent;
							}
							Cyrotor.Unity.Simulation.SimulationObject[] validatedObjects = resourceLocationDefinition.LocationPath.GetValidatedObjects(empireObject, default(Cyrotor.Path.PathNavigatorSemantic));
							bool flag5 = validatedObjects == null || validatedObjects.Length == 0;
							if (!flag5)
							{
								// The first path that resolves to a single object is kept as a
								// fallback holder. A path whose matches include the empire's own
								// object takes priority and ends the search.
								bool flag6 = validatedObjects.Length == 1 && simulationObject2 == null;
								if (flag6)
								{
									simulationObject2 = validatedObjects[0];
									empty = resourceLocationDefinition.ResourceStockPropertyName;
									bool flag7 = simulationObject2 == empire.SimulationObject;
									if (flag7)
									{
										simulationObject = empire.SimulationObject;
										break;
									}
								}
								else
								{
									bool flag8 = validatedObjects.Contains(empire.SimulationObject);
									if (flag8)
									{
										simulationObject = empire.SimulationObject;
										empty = resourceLocationDefinition.ResourceStockPropertyName;
										break;
									}
								}
							}
						}
					}
					bool flag9 = simulationObject == null && simulationObject2 != null;
					if (flag9)
					{
						simulationObject = simulationObject2;
					}
					bool flag10 = simulationObject != null && !StaticString.IsNullOrEmpty(empty);
					if (flag10)
					{
						float propertyValue = simulationObject.GetPropertyValue(empty);
						// Fails when the stock is below the cost. A cost of 30 against a stock of
						// 20 fails, and an exact match passes.
						bool flag11 = propertyValue < value;
						if (flag11)
						{
							return false;
						}
					}
				}
			}
		}
		return flag;
	}
}
