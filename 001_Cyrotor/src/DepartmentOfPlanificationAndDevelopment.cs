using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;

/// <summary>
/// The empire's plans and boosters. A booster is activated on the empire or on one of its cities:
/// its target holds its definition's descriptors for the booster's duration, which goes down at
/// each turn's end; the booster then ends. Activated again on the same target, a booster adds its
/// duration (delaying time) or starts it over (resetting time).
/// </summary>
public class DepartmentOfPlanificationAndDevelopment : Agency
{
	private readonly List<Booster> boosters = new List<Booster>();

	public DepartmentOfPlanificationAndDevelopment(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
		this.LocalWinterImmunityWinnerIndex = -1;
	}

	/// <summary>
	/// Gets or sets the index of the empire that won the immunity to the last winter, as this
	/// empire knows it; -1 when none did.
	/// </summary>
	public int LocalWinterImmunityWinnerIndex { get; set; }

	public event EventHandler<BoosterCollectionChangeEventArgs> BoosterCollectionChange;

	public event EventHandler BoosterActivated;

	/// <summary>
	/// Whether the empire has integrated the faction: it holds the faction's integration
	/// descriptors, and the faction has some.
	/// </summary>
	public bool HasIntegratedFaction(Faction faction)
	{
		SimulationDescriptor[] descriptors = faction.GetIntegrationDescriptors().ToArray();
		return descriptors.Length > 0 && descriptors.All((SimulationDescriptor descriptor) => base.Empire.SimulationObject.Descriptors.Contains(descriptor));
	}

	public Booster[] GetActiveBoosters()
	{
		return this.boosters.ToArray();
	}

	/// <summary>
	/// Activates a booster on the empire, or, for a city booster, on the city of the given GUID.
	/// </summary>
	public Booster ActivateBooster(BoosterDefinition boosterDefinition, GameEntityGUID targetGUID)
	{
		SimulationObjectWrapper context = base.Empire;
		if (boosterDefinition.Target == BoosterDefinition.TargetType.City)
		{
			City city;
			if (!base.GameEntityRepositoryService.TryGetValue<City>(targetGUID, out city) || city.Empire != base.Empire)
			{
				Diagnostics.LogWarning("[Boosters] No city {0} of {1} for booster {2}.", targetGUID, base.Empire.Name, boosterDefinition.Name);
				return null;
			}
			context = city;
		}
		else
		{
			targetGUID = GameEntityGUID.Zero;
		}
		Booster booster = this.boosters.FirstOrDefault((Booster active) => active.BoosterDefinition == boosterDefinition && active.TargetGUID == targetGUID);
		if (booster != null && boosterDefinition.BoosterType != BoosterDefinition.Type.Instant)
		{
			int duration = (int)boosterDefinition.GetDuration(context.SimulationObject);
			booster.RemainingTime = (boosterDefinition.BoosterType == BoosterDefinition.Type.DelayingTime) ? (booster.RemainingTime + duration) : duration;
			booster.Duration = Math.Max(booster.Duration, booster.RemainingTime);
			this.OnBoosterActivated(booster);
			return booster;
		}
		booster = new Booster(base.GameEntityRepositoryService.GenerateGUID(), boosterDefinition, (Empire)base.Empire, context, targetGUID);
		foreach (SimulationDescriptor descriptor in boosterDefinition.Descriptors)
		{
			context.AddDescriptor(descriptor, false);
		}
		context.Refresh(false);
		this.boosters.Add(booster);
		this.OnBoosterActivated(booster);
		this.NotifyBooster(new EventBoosterStarted(base.Empire, booster));
		this.OnBoosterCollectionChange(BoosterCollectionChangeAction.Add, booster);
		return booster;
	}

	/// <summary>
	/// An army of the empire may activate boosters of the database on a city, by an army action
	/// that it can run there (on the city, with its action points, cooled down).
	/// </summary>
	private bool BuyoutAndActivateBoosterThroughArmyPreprocessor(OrderBuyoutAndActivateBoosterThroughArmy order)
	{
		Army army;
		City city;
		ArmyAction armyAction;
		IDatabase<BoosterDefinition> boosterDefinitions = Databases.GetDatabase<BoosterDefinition>(false);
		List<StaticString> failureFlags = new List<StaticString>();
		if (!base.GameEntityRepositoryService.TryGetValue<Army>(order.ArmyGUID, out army) || army.Empire != base.Empire || !base.GameEntityRepositoryService.TryGetValue<City>(order.CityGUID, out city) || city.Empire.Index != order.CityEmpireIndex || boosterDefinitions == null || !order.BoosterDeclarations.All((OrderBuyoutAndActivateBoosterThroughArmy.BoosterDeclaration declaration) => boosterDefinitions.GetValue(declaration.BoosterDefinitionName) != null))
		{
			return false;
		}
		return Databases.GetDatabase<ArmyAction>(true).TryGetValue(order.ArmyActionName, out armyAction) && armyAction.CanExecute(army, ref failureFlags) && failureFlags.Count == 0;
	}

	/// <summary>
	/// The city's owner activates the boosters on it; the army spends the action's points and
	/// the action cools down.
	/// </summary>
	private void BuyoutAndActivateBoosterThroughArmyProcessor(OrderBuyoutAndActivateBoosterThroughArmy order)
	{
		Army army = (Army)base.GameEntityRepositoryService[order.ArmyGUID];
		DepartmentOfPlanificationAndDevelopment cityOwner = ((Game)base.GameService.Game).GetEmpireByIndex<Empire>(order.CityEmpireIndex).GetAgency<DepartmentOfPlanificationAndDevelopment>();
		foreach (OrderBuyoutAndActivateBoosterThroughArmy.BoosterDeclaration declaration in order.BoosterDeclarations)
		{
			cityOwner.ActivateBooster(Databases.GetDatabase<BoosterDefinition>(true).GetValue(declaration.BoosterDefinitionName), order.CityGUID);
		}
		ArmyAction.SpendSomeNumberOfActionPoints(army, order.NumberOfActionPointsToSpend);
		GarrisonActionWithCooldown.ApplyCooldown(army, order.ArmyActionCooldownDuration);
	}

	/// <summary>
	/// Reads the boosters at work; their targets' simulation objects already hold their
	/// descriptors.
	/// </summary>
	public override void ReadXml(XmlReader reader)
	{
		base.ReadXml(reader);
		IDatabase<BoosterDefinition> boosterDefinitions = Databases.GetDatabase<BoosterDefinition>(true);
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement("Boosters");
		for (int index = 0; index < count; index++)
		{
			GameEntityGUID targetGUID = reader.GetAttribute<ulong>("TargetGUID");
			City city;
			SimulationObjectWrapper context = (targetGUID.IsValid && base.GameEntityRepositoryService.TryGetValue<City>(targetGUID, out city)) ? (SimulationObjectWrapper)city : base.Empire;
			this.boosters.Add(new Booster(reader.GetAttribute<ulong>("GUID"), boosterDefinitions.GetValue(reader.GetAttribute("BoosterDefinition")), (Empire)base.Empire, context, targetGUID)
			{
				Duration = reader.GetAttribute<int>("Duration"),
				RemainingTime = reader.GetAttribute<int>("RemainingTime")
			});
			reader.Skip();
		}
		reader.ReadEndElement("Boosters");
	}

	public override void WriteXml(XmlWriter writer)
	{
		base.WriteXml(writer);
		writer.WriteStartElement("Boosters");
		writer.WriteAttributeString<int>("Count", this.boosters.Count);
		foreach (Booster booster in this.boosters)
		{
			writer.WriteStartElement("Booster");
			writer.WriteAttributeString<ulong>("GUID", booster.GUID);
			writer.WriteAttributeString("BoosterDefinition", booster.BoosterDefinition.Name);
			writer.WriteAttributeString<ulong>("TargetGUID", booster.TargetGUID);
			writer.WriteAttributeString<int>("Duration", booster.Duration);
			writer.WriteAttributeString<int>("RemainingTime", booster.RemainingTime);
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// At each turn's end, the boosters' time goes down; those whose time is up end.
	/// </summary>
	private IEnumerator GameClientState_Turn_End_UpdateBoosters(string context, string name)
	{
		foreach (Booster booster in this.boosters.ToArray())
		{
			booster.RemainingTime--;
			if (booster.RemainingTime <= 0)
			{
				foreach (SimulationDescriptor descriptor in booster.BoosterDefinition.Descriptors)
				{
					booster.Context.RemoveDescriptor(descriptor);
				}
				booster.Context.Refresh(false);
				this.boosters.Remove(booster);
				this.NotifyBooster(new EventBoosterEnded(base.Empire, booster.BoosterDefinition));
				this.OnBoosterCollectionChange(BoosterCollectionChangeAction.Remove, booster);
			}
		}
		yield break;
	}

	private void NotifyBooster(Cyrotor.Unity.Event.Event boosterEvent)
	{
		if (base.EventService != null)
		{
			base.EventService.Notify(boosterEvent);
		}
	}

	private void OnBoosterActivated(Booster booster)
	{
		this.NotifyBooster(new EventBoosterActivated(base.Empire, booster));
		if (this.BoosterActivated != null)
		{
			this.BoosterActivated(this, EventArgs.Empty);
		}
	}

	private void OnBoosterCollectionChange(BoosterCollectionChangeAction action, Booster booster)
	{
		if (this.BoosterCollectionChange != null)
		{
			this.BoosterCollectionChange(this, new BoosterCollectionChangeEventArgs(action, booster));
		}
	}
}
