/*
 * Declares queries that link regional effects to regions, affected entities and providers. Effects
 * are identified by ulong GUIDs, regions by int index, and entities and providers by
 * GameEntityGUID. Lookups run in each direction: effects by provider within a region or entity,
 * entities and regions by provider, and containment and affected-by tests. One method takes a
 * processed OrderRegisterRegionalEffects.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// Simulation service to manage regional effects
/// </summary>
public interface IRegionalEffectsService : IService
{
    bool EntityContainsEffect(GameEntityGUID entityGUID, ulong effectGUID);

    /// <summary>
    /// Affected-entity and region variants mirror each other, one keyed by entity GUID, the other
    /// by region index.
    /// </summary>
    RegionalEffect[] GetEffectsInEntityByProvider(GameEntityGUID affectedGUID, GameEntityGUID providerGUID);

    RegionalEffect[] GetEffectsInRegionByProvider(int regionIndex, GameEntityGUID providerGUID);

    IRegionalEffectsConcernedGameEntity[] GetEntitiesAffectedByProvider(GameEntityGUID providerGUID);

    IRegionalEffectsConcernedGameEntity[] GetEntitiesAffectedByRegion(int regionIndex);

    Region[] GetRegionsAffectedByProvider(GameEntityGUID providerGUID);

    bool IsEntityAffectedByProvider(GameEntityGUID affectedGUID, GameEntityGUID providerGUID);

    bool IsEntityAffectedByRegion(GameEntityGUID affectedGUID, int regionIndex);

    void OrderRegisterRegionalEffectsProcessed(OrderRegisterRegionalEffects order);

    bool RegionContainsEffect(int regionIndex, ulong effectGUID);

    bool TryGetEffectOwner(ulong effectGUID, out IRegionalEffectsProviderGameEntity effectOwner);

    bool TryGetRegionalEffect(ulong effectGUID, out RegionalEffect regionalEffect);
}
