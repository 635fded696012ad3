using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// The orders of kaiju and regional effects that the department handles: a kaiju tamed or set free, and the
/// regional effects of a provider registered.
/// </summary>
public partial class DepartmentOfTheInterior
{
	/// <summary>
	/// The server works out the provider's effects: each definition whose provider prerequisites
	/// its context meets, in each region that the definition's target area reaches from the
	/// provider's region, with a new GUID.
	/// </summary>
	private bool RegisterRegionalEffectsPreprocessor(OrderRegisterRegionalEffects order)
	{
		IRegionalEffectsProviderGameEntity provider;
		IDatabase<RegionalEffectDefinition> definitions = Databases.GetDatabase<RegionalEffectDefinition>(false);
		if (definitions == null || !base.GameEntityRepositoryService.TryGetValue<IRegionalEffectsProviderGameEntity>(order.EffectsProviderGUID, out provider))
		{
			return false;
		}
		Region region = base.WorldPositionningService.GetRegion(provider.WorldPosition);
		if (region == null)
		{
			return false;
		}
		List<OrderRegisterRegionalEffects.EffectData> effectsData = new List<OrderRegisterRegionalEffects.EffectData>();
		foreach (RegionalEffectDefinition definition in definitions)
		{
			if (!definition.CheckPrerequisites(provider.GetRegionalEffectsProviderContext(), false))
			{
				continue;
			}
			List<Region> targets = new List<Region>();
			if (definition.TargetArea != RegionalEffectDefinition.TargetAreas.Neighbours)
			{
				targets.Add(region);
			}
			if (definition.TargetArea != RegionalEffectDefinition.TargetAreas.Self)
			{
				targets.AddRange(region.Borders.Select((Region.Border border) => base.WorldPositionningService.GetRegion(border.NeighbourRegionIndex)));
			}
			foreach (Region target in targets)
			{
				effectsData.Add(new OrderRegisterRegionalEffects.EffectData(base.GameEntityRepositoryService.GenerateGUID(), definition.Name, target.Index));
			}
		}
		order.EffectsData = effectsData.ToArray();
		return true;
	}

	/// <summary>
	/// The clients register the effects in their regions, then the regional effects service
	/// indexes them and gives them to the entities there.
	/// </summary>
	private void RegisterRegionalEffectsProcessor(OrderRegisterRegionalEffects order)
	{
		IRegionalEffectsProviderGameEntity provider;
		if (!base.GameEntityRepositoryService.TryGetValue<IRegionalEffectsProviderGameEntity>(order.EffectsProviderGUID, out provider))
		{
			return;
		}
		IDatabase<RegionalEffectDefinition> definitions = Databases.GetDatabase<RegionalEffectDefinition>(true);
		foreach (OrderRegisterRegionalEffects.EffectData effectData in order.EffectsData)
		{
			RegionalEffect effect = new RegionalEffect(provider.GUID, provider.Empire.Index, effectData.GUID, definitions.GetValue(effectData.DefinitionName));
			base.WorldPositionningService.GetRegion(effectData.TargetRegionIndex).Effects.Register(effect);
		}
		base.GameService.Game.Services.GetService<IRegionalEffectsService>().OrderRegisterRegionalEffectsProcessed(order);
	}

	/// <summary>
	/// A major empire may tame a wild kaiju with an army of its own in the kaiju's region, if it
	/// can pay the tame cost: a kaiju tame cost is the one of the empire's era.
	/// </summary>
	private bool TameKaijuPreprocessor(OrderTameKaiju order)
	{
		Kaiju kaiju;
		if (!(base.Empire is MajorEmpire) || !base.GameEntityRepositoryService.TryGetValue<Kaiju>(order.KaijuGUID, out kaiju) || kaiju.IsTamed())
		{
			return false;
		}
		Army army;
		if (order.ArmyInstigatorGUID.IsValid && (!base.GameEntityRepositoryService.TryGetValue<Army>(order.ArmyInstigatorGUID, out army) || army.Empire != base.Empire || !kaiju.Region.ContainsWorldPosition(army.WorldPosition)))
		{
			return false;
		}
		int era = this.departmentOfScience.GetCurrentEraNumber();
		foreach (IConstructionCost cost in order.TameCost ?? new IConstructionCost[0])
		{
			KaijuTameCost kaijuTameCost = cost as KaijuTameCost;
			if (kaijuTameCost != null)
			{
				kaijuTameCost.UpdateActiveCost(era);
			}
			if (!base.Empire.GetAgency<DepartmentOfTheTreasury>().CanAfford(cost.GetValue(base.Empire.SimulationObject), cost.ResourceName))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The empire pays the tame cost and tames the kaiju.
	/// </summary>
	private void TameKaijuProcessor(OrderTameKaiju order)
	{
		Kaiju kaiju;
		if (!base.GameEntityRepositoryService.TryGetValue<Kaiju>(order.KaijuGUID, out kaiju))
		{
			return;
		}
		foreach (IConstructionCost cost in order.TameCost ?? new IConstructionCost[0])
		{
			base.Empire.SetPropertyBaseValue(cost.ResourceName, base.Empire.GetPropertyBaseValue(cost.ResourceName) - cost.GetValue(base.Empire.SimulationObject));
		}
		((MajorEmpire)base.Empire).TameKaiju(kaiju);
	}

	/// <summary>
	/// A major empire may set free a kaiju it has tamed, if it can pay the untame cost.
	/// </summary>
	private bool UntameKaijuPreprocessor(OrderUntameKaiju order)
	{
		Kaiju kaiju;
		if (!(base.Empire is MajorEmpire) || !base.GameEntityRepositoryService.TryGetValue<Kaiju>(order.KaijuGUID, out kaiju) || kaiju.MajorEmpire != base.Empire)
		{
			return false;
		}
		return (order.UntameCost ?? new IConstructionCost[0]).All((IConstructionCost cost) => base.Empire.GetAgency<DepartmentOfTheTreasury>().CanAfford(cost.GetValue(base.Empire.SimulationObject), cost.ResourceName));
	}

	/// <summary>
	/// The empire pays the untame cost and loses the kaiju: stunned when a stunning empire is
	/// named, else set free.
	/// </summary>
	private void UntameKaijuProcessor(OrderUntameKaiju order)
	{
		Kaiju kaiju;
		if (!base.GameEntityRepositoryService.TryGetValue<Kaiju>(order.KaijuGUID, out kaiju))
		{
			return;
		}
		foreach (IConstructionCost cost in order.UntameCost ?? new IConstructionCost[0])
		{
			base.Empire.SetPropertyBaseValue(cost.ResourceName, base.Empire.GetPropertyBaseValue(cost.ResourceName) - cost.GetValue(base.Empire.SimulationObject));
		}
		EventKaijuLost.KaijuLostReason reason = (order.StunningEmpireIndex >= 0) ? EventKaijuLost.KaijuLostReason.STUN : EventKaijuLost.KaijuLostReason.FREE;
		((MajorEmpire)base.Empire).UntameKaiju(kaiju, reason, order.StunningEmpireIndex);
	}

	/// <summary>
	/// Gets whether the empire invokes pillars and spells: a major empire does.
	/// </summary>
	public static bool CanInvokePillarsAndSpells(Empire empire)
	{
		return empire is MajorEmpire;
	}
}
