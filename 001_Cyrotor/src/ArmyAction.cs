/*
 * Defines the base army action, a constructible element whose subclasses override CanExecute and
 * Execute while the base supplies shared checks for prerequisites, tutorial locks, action points
 * and resource stock. CanExecute appends reason keys from the static string constants to a
 * caller-owned list, and the base Execute yields no ticket. The cost helpers read the inherited
 * Costs array: action-point entries are summed on their own, while instant entries for other
 * resources are merged per resource and compared with stock found through resource location paths.
 * The static SpendSomeNumberOfActionPoints adds spent points to each unit of a garrison or to one
 * wrapped simulation object.
 */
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

public class ArmyAction : ConstructibleElement
{
	/// <summary>
	/// Used both as the element Category and as the tooltip class in the constructor.
	/// </summary>
	public static readonly string ReadonlyCategory = "ArmyAction";

	/// <summary>
	/// The StaticString fields below are failure keys that CanExecute overrides add to the caller's
	/// failure list to explain a refusal.
	/// </summary>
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
	/// A single static list shared by every action instance; ArmyAction_Aspirate clears it before
	/// posting a toggle-on order.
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
	/// Defaults every action to the empire class and to being shown in the modal panel;
	/// ShowInModalPanel can only be changed by subclasses.
	/// </summary>
	public ArmyAction()
	{
		this.Category = (StaticString)ArmyAction.ReadonlyCategory;
		this.DefaultClass = (StaticString)"ClassEmpire";
		this.TooltipClass = (StaticString)ArmyAction.ReadonlyCategory;
		this.ShowInModalPanel = true;
	}

	/// <summary>
	/// Adds to the ActionPointsSpent property and never lowers it: a negative amount throws and
	/// zero does nothing. Garrisons are charged per unit, so each unit in the garrison pays the
	/// full amount.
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
		if (numberOfActionPointsToSpend > 0f)
		{
			if (gameEntity is Garrison)
			{
				Garrison garrison = (Garrison)gameEntity;
				foreach (Unit unit in garrison.Units)
				{
					// The current value plus the amount is written back as the base value, e.g. a
					// unit with 1 point spent that is charged 2 ends with a base value of 3.
					float actionPointsSpent = unit.GetPropertyValue(SimulationProperties.ActionPointsSpent);
					actionPointsSpent += numberOfActionPointsToSpend;
					unit.SetPropertyBaseValue(SimulationProperties.ActionPointsSpent, actionPointsSpent);
				}
				// Refreshes the garrison once, after all of its units have been updated, rather
				// than once per unit.
				garrison.Refresh(false);
			}
			else
			{
				if (gameEntity is SimulationObjectWrapper)
				{
					SimulationObjectWrapper simulationObjectWrapper = (SimulationObjectWrapper)gameEntity;
					SimulationProperty property = simulationObjectWrapper.SimulationObject.GetProperty(SimulationProperties.ActionPointsSpent);
					// The property is only written when it exists and its descriptor's Composition
					// is the default value; otherwise the call changes nothing and reports
					// nothing.
					if (property != null && property.PropertyDescriptor != null && property.PropertyDescriptor.Composition == default(SimulationPropertyComposition))
					{
						float actionPointsSpent = property.Value;
						actionPointsSpent += numberOfActionPointsToSpend;
						simulationObjectWrapper.SetPropertyBaseValue(SimulationProperties.ActionPointsSpent, actionPointsSpent);
					}
				}
			}
		}
	}

	/// <summary>
	/// A null army, an army with no empire, or an empire that is not a MajorEmpire is reported as a
	/// system error. Failing prerequisites adds the Hidden key, and both cases return false.
	/// failureFlags must be non-null because keys are added to it directly.
	/// </summary>
	public virtual bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
		if (army == null || army.Empire == null || !(army.Empire is MajorEmpire))
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileSystemError);
			return false;
		}
		// Being in motion with movement left adds a key but does not return false, so callers must
		// inspect failureFlags as well as the result.
		if (army.IsMoving && army.SimulationObject.GetPropertyValue(SimulationProperties.Movement) > 0f)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileMoving);
		}
		if (!this.CheckPrerequisites(army))
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (TutorialManager.IsActivated)
		{
			IGameService gameService = Services.GetService<IGameService>();
			if (gameService != null && gameService.Game != null && gameService.Game is global::Game)
			{
				ITutorialService tutorialService = gameService.Game.Services.GetService<ITutorialService>();
				bool tutorialUnlocked = false;
				// The tutorial lookup key is the runtime type name of the action. Only a stored
				// false locks the action, so a missing key counts as unlocked.
				if (tutorialService != null && tutorialService.TryGetValue<bool>((StaticString)base.GetType().ToString(), out tutorialUnlocked) && !tutorialUnlocked)
				{
					failureFlags.Add(ArmyAction.NoCanDoWhileTutorial);
				}
			}
		}
		// True here means only that prerequisites passed; the moving and tutorial keys may still
		// have been added above.
		return true;
	}

	public virtual StaticString MouseCursorKey()
	{
		return null;
	}

	/// <summary>
	/// A looser test than CanExecute that checks only prerequisites and the tutorial lock, using
	/// the same type-name key, and ignores movement, costs and the army's current state.
	/// </summary>
	public virtual bool MayExecuteSomewhereLater(Army army)
	{
		bool result;
		if (!this.CheckPrerequisites(army))
		{
			result = false;
		}
		else
		{
			if (TutorialManager.IsActivated)
			{
				IGameService gameService = Services.GetService<IGameService>();
				if (gameService != null && gameService.Game != null && gameService.Game is global::Game)
				{
					ITutorialService tutorialService = gameService.Game.Services.GetService<ITutorialService>();
					bool tutorialUnlocked = false;
					if (tutorialService != null && tutorialService.TryGetValue<bool>((StaticString)base.GetType().ToString(), out tutorialUnlocked) && !tutorialUnlocked)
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
	/// Convenience overload that forwards with no ticket handler and discards the ticket.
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
    /// Sums every cost entry whose resource is the unit action-point resource, evaluated without an
    /// empire context, so two entries of 1 and 2 give 3. With no Costs array the result is 0.
    /// </summary>
    public float GetCostInActionPoints()
	{
		float result;
		if (this.Costs != null)
		{
			float costInActionPoints = 0f;
			for (int i = 0; i < this.Costs.Length; i++)
			{
				IConstructionCost constructionCost = this.Costs[i];
				if (constructionCost.ResourceName == Unit.ResourceNameActionPoint)
				{
					costInActionPoints += constructionCost.GetValue();
				}
			}
			result = costInActionPoints;
		}
		else
		{
			result = 0f;
		}
		return result;
	}

	/// <summary>
	/// Sums every entry for the named resource, evaluated against the empire's simulation object,
	/// so empire must not be null.
	/// </summary>
	public float GetCostForResource(string resource, Empire empire)
	{
		float result;
		if (this.Costs != null)
		{
			float costForResource = 0f;
			for (int i = 0; i < this.Costs.Length; i++)
			{
				IConstructionCost constructionCost = this.Costs[i];
				if (constructionCost.ResourceName == (StaticString)resource)
				{
					costForResource += constructionCost.GetValue(empire.SimulationObject);
				}
			}
			result = costForResource;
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
	/// Passes when the action costs nothing in action points or the cost fits in what is left. For
	/// example, a cost of 2 with a maximum of 3 and 2 already spent leaves 1, so the check fails.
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
	/// Every prerequisite must pass against the given context, and the first failure stops the
	/// loop. A null or empty Prerequisites array passes.
	/// </summary>
	protected bool CheckPrerequisites(SimulationObjectWrapper context)
	{
		bool result;
		if (this.Prerequisites == null || this.Prerequisites.Length == 0)
		{
			result = true;
		}
		else
		{
			for (int i = 0; i < this.Prerequisites.Length; i++)
			{
				if (!this.Prerequisites[i].Check(context))
				{
					result = false;
					return result;
				}
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Skips entries with an empty resource name and action-point entries. It fails when the
	/// treasury cannot report the stock (logging a warning) or cannot afford the summed cost.
	/// </summary>
	protected bool CheckResourcesPrerequisites(Army army)
	{
		if (army == null)
		{
			throw new ArgumentNullException("army");
		}
		Empire empire = army.Empire;
		Cyrotor.Diagnostics.Assert(empire != null);
		for (int i = 0; this.Costs != null && i < this.Costs.Length; i++)
		{
			IConstructionCost constructionCost = this.Costs[i];
			string resourceName = (string)constructionCost.ResourceName;
			if (!string.IsNullOrEmpty(resourceName) && !resourceName.Equals((string)DepartmentOfTheTreasury.Resources.ActionPoint))
			{
				// GetCostForResource totals all entries for this resource, so a resource listed
				// twice is checked twice against the same combined total.
				float costForResource = this.GetCostForResource(resourceName, army.Empire);
				if (costForResource != 0f)
				{
					DepartmentOfTheTreasury departmentOfTheTreasury = empire.GetAgency<DepartmentOfTheTreasury>();
					float stockValue;
					if (!departmentOfTheTreasury.TryGetResourceStockValue(empire.SimulationObject, resourceName, out stockValue, false))
					{
						Cyrotor.Diagnostics.LogWarning("Could not get the resource '{0}' stock value.", new object[]
						{
							resourceName
						});
						return false;
					}
					if (!departmentOfTheTreasury.CanAfford(costForResource, resourceName))
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Both overloads end in CheckCosts on the army's empire, which subclasses may override.
	/// </summary>
	public virtual bool CanAfford(Army army)
	{
		return this.CanAfford(army.Empire);
	}

	public virtual bool CanAfford(Empire empire)
	{
		return this.CheckCosts(empire);
	}

	/// <summary>
	/// Only entries marked Instant are taken, and action-point entries are dropped. Entries for the
	/// same resource are merged into one ConstructionCost, e.g. two instant entries of 5 and 3 for
	/// one resource give a single entry of 8.
	/// </summary>
	public List<ConstructionCost> ComputeConstructionCost(Empire empire)
	{
		List<ConstructionCost> constructionCosts = new List<ConstructionCost>();
		if (this.Costs != null && this.Costs.Length > 0)
		{
			foreach (IConstructionCost rawConstructionCost in this.Costs.Where((IConstructionCost cost) => cost.Instant == true))
			{
				if (!rawConstructionCost.ResourceName.Equals(DepartmentOfTheTreasury.Resources.ActionPoint))
				{
					ConstructionCost constructionCost = constructionCosts.FirstOrDefault((ConstructionCost ccs) => ccs.ResourceName == rawConstructionCost.ResourceName);
					if (constructionCost == null)
					{
						constructionCost = new ConstructionCost(rawConstructionCost.ResourceName, 0f, true, false);
						constructionCosts.Add(constructionCost);
					}
					constructionCost.Value += rawConstructionCost.GetValue(empire.SimulationObject);
				}
			}
		}
		return constructionCosts;
	}

	/// <summary>
	/// Compares each merged instant cost with the stock of the object that holds that resource and
	/// returns false at the first shortfall. A resource with no database definition, no location
	/// definitions or no stock holder it can resolve is not checked.
	/// </summary>
	protected virtual bool CheckCosts(Empire empire)
	{
		bool canAfford = true;
		List<ConstructionCost> constructionCosts = this.ComputeConstructionCost(empire);
		IDatabase<ResourceDefinition> database = Databases.GetDatabase<ResourceDefinition>(false);
		for (int i = 0; i < constructionCosts.Count; i++)
		{
			float cost = constructionCosts[i].GetValue();
			StaticString resourceName = constructionCosts[i].ResourceName;
			if (!resourceName.Equals(DepartmentOfTheTreasury.Resources.ActionPoint))
			{
				ResourceDefinition resourceDefinition;
				if (database.TryGetValue(resourceName, out resourceDefinition) && resourceDefinition.ResourceLocationDefinitions != null && resourceDefinition.ResourceLocationDefinitions.Length > 0)
				{
					SimulationObject stockHolder = null;
					SimulationObject fallbackStockHolder = null;
					StaticString stockPropertyName = StaticString.Empty;
					for (int j = 0; j < resourceDefinition.ResourceLocationDefinitions.Length; j++)
					{
						ResourceLocationDefinition resourceLocationDefinition = resourceDefinition.ResourceLocationDefinitions[j];
						if (resourceLocationDefinition != null && resourceLocationDefinition.LocationPath != null)
						{
							SimulationObject empireObject = empire.SimulationObject;
							// Location paths are evaluated from the root of the simulation
							// hierarchy, not from the empire object.
							while (empireObject.Parent != null)
							{
								empireObject = empireObject.Parent;
							}
							Cyrotor.Unity.Simulation.SimulationObject[] validatedObjects = resourceLocationDefinition.LocationPath.GetValidatedObjects(empireObject, default(Cyrotor.Path.PathNavigatorSemantic));
							if (!(validatedObjects == null || validatedObjects.Length == 0))
							{
								// The first location that resolves to exactly one object becomes
								// the fallback holder, and its stock property name is kept. If
								// that object is the empire itself, the search stops.
								if (validatedObjects.Length == 1 && fallbackStockHolder == null)
								{
									fallbackStockHolder = validatedObjects[0];
									stockPropertyName = resourceLocationDefinition.ResourceStockPropertyName;
									if (fallbackStockHolder == empire.SimulationObject)
									{
										stockHolder = empire.SimulationObject;
										break;
									}
								}
								else
								{
									// A location that resolves to several objects counts only if
									// the empire is among them, and it then overrides any
									// fallback.
									if (validatedObjects.Contains(empire.SimulationObject))
									{
										stockHolder = empire.SimulationObject;
										stockPropertyName = resourceLocationDefinition.ResourceStockPropertyName;
										break;
									}
								}
							}
						}
					}
					// The fallback is used only when no location matched the empire.
					if (stockHolder == null && fallbackStockHolder != null)
					{
						stockHolder = fallbackStockHolder;
					}
					// A holder without a stock property name is not checked, so the resource is
					// treated as affordable.
					if (stockHolder != null && !StaticString.IsNullOrEmpty(stockPropertyName))
					{
						float stockValue = stockHolder.GetPropertyValue(stockPropertyName);
						if (stockValue < cost)
						{
							return false;
						}
					}
				}
			}
		}
		return canAfford;
	}
}
