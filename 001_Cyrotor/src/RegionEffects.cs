/*
 * Keeps the regional effects registered on one region, keyed by effect GUID, and raises
 * EffectsCollectionChange after each add, remove or clear. RetrieveRelevantEffects filters them
 * for a given entity in two stages. First, each effect's target-empire rule is checked against the
 * entity's empire, using the diplomatic state between owner and target when both are major
 * empires. Then the definition's target-flagged prerequisites are checked against the entity's
 * context.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using UnityEngine;

public class RegionEffects
{
	/// <summary>
	/// Keyed by RegionalEffect.GUID, so each effect is stored at most once.
	/// </summary>
	private Dictionary<ulong, RegionalEffect> effects;

	public event CollectionChangeEventHandler EffectsCollectionChange;

	public RegionEffects(Region region)
	{
		this.effects = new Dictionary<ulong, RegionalEffect>();
		this.Region = region;
	}

	public int Count
	{
		get
		{
			return this.effects.Count;
		}
	}

	public Region Region { get; private set; }

	public void Clear()
	{
		this.effects.Clear();
		// Clear reports a single Refresh with a null element instead of one Remove per effect.
		this.OnEffectsCollectionChanged(null, CollectionChangeAction.Refresh);
	}

	public bool ContainsEffect(ulong effectGUID)
	{
		return this.effects.ContainsKey(effectGUID);
	}

	public RegionalEffect[] GetEffectsByDefinition(StaticString regionalEffectDefnitionName)
	{
		List<RegionalEffect> matchingEffects = new List<RegionalEffect>();
		foreach (RegionalEffect regionalEffect in this.effects.Values)
		{
			if (regionalEffect.Definition.Name.Equals(regionalEffectDefnitionName))
			{
				matchingEffects.Add(regionalEffect);
			}
		}
		return matchingEffects.ToArray();
	}

	public RegionalEffect[] GetEffectsByDefinitionFromOwner(StaticString regionalEffectDefnitionName, GameEntityGUID effectOwner)
	{
		List<RegionalEffect> matchingEffects = new List<RegionalEffect>(this.GetEffectsByDefinition(regionalEffectDefnitionName));
		// Walks backwards so RemoveAt does not shift entries still to be visited; only effects
		// whose OwnerGUID equals effectOwner remain.
		for (int i = matchingEffects.Count - 1; i >= 0; i--)
		{
			if (matchingEffects[i].OwnerGUID != effectOwner)
			{
				matchingEffects.RemoveAt(i);
			}
		}
		return matchingEffects.ToArray();
	}

	public void Register(RegionalEffect effect)
	{
		// A second registration of the same GUID is ignored and raises no event.
		if (!this.effects.ContainsKey(effect.GUID))
		{
			this.effects.Add(effect.GUID, effect);
			this.OnEffectsCollectionChanged(effect, CollectionChangeAction.Add);
		}
	}

	public RegionalEffect[] RetrieveRelevantEffects(IRegionalEffectsConcernedGameEntity contextEntity, bool checkPosition)
	{
		if (this.Count == 0)
		{
			return new RegionalEffect[0];
		}
		// Entities with no empire, or that are not simulation object wrappers, get no effects;
		// each early return hands back a new empty array.
		if (contextEntity == null || contextEntity.Empire == null || !(contextEntity is SimulationObjectWrapper))
		{
			return new RegionalEffect[0];
		}
		// With checkPosition set, the entity must stand on one of the region's own positions.
		if (checkPosition && !this.Region.ContainsWorldPosition(contextEntity.WorldPosition))
		{
			return new RegionalEffect[0];
		}
		List<RegionalEffect> relevantEffects = new List<RegionalEffect>();
		foreach (RegionalEffect regionalEffect in this.effects.Values)
		{
			if (!this.CheckTargetEmpireCompatibility(regionalEffect, contextEntity.Empire.Index))
			{
			}
			else
			{
				// Passing true selects the definition's Target-flagged prerequisites rather than
				// the Constructor ones.
				if (regionalEffect.Definition.CheckPrerequisites(contextEntity.GetRegionAffectableContext(), true))
				{
					relevantEffects.Add(regionalEffect);
				}
			}
		}
		return relevantEffects.ToArray();
	}

	public bool TryGetEffectFromGUID(ulong effectGUID, out RegionalEffect effect)
	{
		return this.effects.TryGetValue(effectGUID, out effect);
	}

	public void Unregister(ulong effectGUID)
	{
		RegionalEffect regionalEffect = null;
		// Unknown GUIDs are ignored and raise no event.
		if (this.TryGetEffectFromGUID(effectGUID, out regionalEffect))
		{
			this.effects.Remove(effectGUID);
			this.OnEffectsCollectionChanged(regionalEffect, CollectionChangeAction.Remove);
		}
	}

	private bool CheckTargetEmpireCompatibility(RegionalEffect effect, int targetEmpireIndex)
	{
		IGameService gameService = Services.GetService<IGameService>();
		Diagnostics.Assert(gameService != null);
		Game game = gameService.Game as Game;
		Diagnostics.Assert(gameService != null);
		DiplomaticRelationState diplomaticRelationState = null;
		// The relation state is looked up only when both owner and target are major empires.
		// Otherwise it stays null and every diplomatic flag below fails.
		MajorEmpire ownerMajorEmpire = game.GetEmpireByIndex<MajorEmpire>(effect.OwnerEmpireIndex);
		MajorEmpire targetMajorEmpire = game.GetEmpireByIndex<MajorEmpire>(targetEmpireIndex);
		if (ownerMajorEmpire != null && targetMajorEmpire != null)
		{
			DepartmentOfForeignAffairs agency = ownerMajorEmpire.GetAgency<DepartmentOfForeignAffairs>();
            DiplomaticRelation diplomaticRelation = agency.GetDiplomaticRelation(targetMajorEmpire);
            if (diplomaticRelation != null)
			{
				diplomaticRelationState = diplomaticRelation.State;
			}
		}
		RegionalEffectDefinition.TargetEmpires targetEmpire = effect.Definition.TargetEmpire;
		if (targetEmpire == RegionalEffectDefinition.TargetEmpires.Invalid)
		{
            return false;
		}
		// Order matters: Nobody overrides every other bit, and Any then accepts everyone. Example:
		// Nobody|Any gives false. Owner|War gives true for the owner itself, and true for another
		// major empire only while the owner's relation with it is War.
		if ((targetEmpire & RegionalEffectDefinition.TargetEmpires.Nobody) == RegionalEffectDefinition.TargetEmpires.Nobody)
		{
            return false;
		}
		if ((targetEmpire & RegionalEffectDefinition.TargetEmpires.Any) == RegionalEffectDefinition.TargetEmpires.Any)
		{
            return true;
		}
		// Owner and NotOwner compare empire indices directly, so they apply to any empire, not
		// only major ones.
		if ((targetEmpire & RegionalEffectDefinition.TargetEmpires.Owner) == RegionalEffectDefinition.TargetEmpires.Owner && effect.OwnerEmpireIndex == targetEmpireIndex)
		{
            return true;
		}
		if ((targetEmpire & RegionalEffectDefinition.TargetEmpires.NotOwner) == RegionalEffectDefinition.TargetEmpires.NotOwner && effect.OwnerEmpireIndex != targetEmpireIndex)
		{
            return true;
		}
		if ((targetEmpire & RegionalEffectDefinition.TargetEmpires.Alliance) == RegionalEffectDefinition.TargetEmpires.Alliance && diplomaticRelationState != null && diplomaticRelationState.Name.Equals(DiplomaticRelationState.Names.Alliance))
		{
            return true;
		}
		if ((targetEmpire & RegionalEffectDefinition.TargetEmpires.ColdWar) == RegionalEffectDefinition.TargetEmpires.ColdWar && diplomaticRelationState != null && diplomaticRelationState.Name.Equals(DiplomaticRelationState.Names.ColdWar))
		{
            return true;
		}
		if ((targetEmpire & RegionalEffectDefinition.TargetEmpires.Peace) == RegionalEffectDefinition.TargetEmpires.Peace && diplomaticRelationState != null && diplomaticRelationState.Name.Equals(DiplomaticRelationState.Names.Peace))
		{
            return true;
		}
		if ((targetEmpire & RegionalEffectDefinition.TargetEmpires.Truce) == RegionalEffectDefinition.TargetEmpires.Truce && diplomaticRelationState != null && diplomaticRelationState.Name.Equals(DiplomaticRelationState.Names.Truce))
		{
            return true;
		}
		if ((targetEmpire & RegionalEffectDefinition.TargetEmpires.War) == RegionalEffectDefinition.TargetEmpires.War && diplomaticRelationState != null && diplomaticRelationState.Name.Equals(DiplomaticRelationState.Names.War))
		{
            return true;
		}
		if ((targetEmpire & RegionalEffectDefinition.TargetEmpires.Unknown) == RegionalEffectDefinition.TargetEmpires.Unknown && diplomaticRelationState != null && diplomaticRelationState.Name.Equals(DiplomaticRelationState.Names.Unknown))
		{
            return true;
		}
        // None of the set bits matched.
        return false;
	}

	private void OnEffectsCollectionChanged(RegionalEffect effect, CollectionChangeAction changeAction)
	{
		if (this.EffectsCollectionChange != null)
		{
			// The element is the affected effect, or null for Clear.
			this.EffectsCollectionChange(this, new CollectionChangeEventArgs(changeAction, effect));
		}
	}
}
