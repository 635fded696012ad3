/*
 * Tracks which game entities provide regional effects and which receive them, and keeps region
 * effects and entity effects in step. Repository add events sort entities into the concerned and
 * provider sets. For each provider, its old effects are dropped and an
 * OrderRegisterRegionalEffects is posted; when that order is processed, the effect-to-region and
 * provider-to-effects maps are filled and entities standing in the touched regions are refreshed.
 * Region removals or refreshes, Kaiju taming events and turn starts lead into the same refresh
 * paths. BindServices creates the collections and resolves the services that every other method
 * uses.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Presentation;
using Cyrotor.Unity.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;

public class RegionalEffectsManager : GameAncillary, Cyrotor.Unity.Framework.IService, IRegionalEffectsService
{
	/// <summary>
	/// Handler for one event type; RegisterEventHandlers maps runtime event types to these.
	/// </summary>
	private delegate void EventHandler(Cyrotor.Unity.Event.Event raisedEvent);

	/// <summary>
	/// GUIDs of entities that receive regional effects, filled on repository Add and drained on
	/// unregister.
	/// </summary>
	private HashSet<GameEntityGUID> concernedEntities;

	/// <summary>
	/// Provider GUID to the effect GUIDs recorded for it by processed orders; the private query
	/// methods read this map with the indexer, so they need the provider to have an entry.
	/// </summary>
	private Dictionary<GameEntityGUID, List<ulong>> effectsByProviders;

	/// <summary>
	/// Keyed by the exact runtime type of a raised event, so a subtype of a registered event finds
	/// no handler.
	/// </summary>
	private Dictionary<Type, EventHandler> eventHandlers;

	private Cyrotor.Unity.Event.IEventService eventService;

	/// <summary>
	/// GUIDs of entities that provide effects; one entity may sit in both this set and
	/// concernedEntities.
	/// </summary>
	private HashSet<GameEntityGUID> providersEntities;

	private IGameEntityRepositoryService gameEntityRepositoryService;

	private RegionalEffectDefinition[] regionalEffectDefinitions;

	/// <summary>
	/// Effect GUID to the region it was registered in; used to unregister effects and to answer
	/// region-based queries.
	/// </summary>
	private Dictionary<ulong, Region> regionsByEffects;

	private IWorldPositionningService worldPositionningService;

	/// <summary>
	/// Gates only the error logs of the public GUID- and index-based methods; their return values
	/// are the same either way.
	/// </summary>
	[SerializeField]
	private bool logPublicInterfaceErrors = true;

	/// <summary>
	/// Both services are bound before the repository events are hooked, and the service registers
	/// itself before its collections and handler table are created.
	/// </summary>
	public override System.Collections.IEnumerator BindServices(Cyrotor.Unity.Framework.IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		yield return 
			base.BindService<IWorldPositionningService>(serviceContainer, 
			delegate(IWorldPositionningService service)
			{
				worldPositionningService = service;
			});
		yield return 
			base.BindService<IGameEntityRepositoryService>(serviceContainer, 
			delegate(IGameEntityRepositoryService service)
			{
				gameEntityRepositoryService = service;
			});
		gameEntityRepositoryService.GameEntityRepositoryChange += GameEntityRepositoryService_GameEntityRepositoryChange;
		gameEntityRepositoryService.GameEntityUnregistered += GameEntityRepositoryService_GameEntityUnregistered;
		eventService = Cyrotor.Unity.Framework.Services.GetService<Cyrotor.Unity.Event.IEventService>();
		eventService.EventRaise += EventService_EventRaise;
		serviceContainer.AddService<IRegionalEffectsService>(this);
		concernedEntities = new HashSet<GameEntityGUID>();
		providersEntities = new HashSet<GameEntityGUID>();
		regionsByEffects = new Dictionary<ulong, Region>();
		effectsByProviders = new Dictionary<GameEntityGUID, List<ulong>>();
		// Read without throwing when the database is missing; the array is kept but not consulted by
		// any method here.
		regionalEffectDefinitions = Cyrotor.Unity.Framework.Databases.GetDatabase<RegionalEffectDefinition>(false).GetValues();
		eventHandlers = new Dictionary<Type, EventHandler>();
		// Must follow the creation of eventHandlers on the line above.
		RegisterEventHandlers();
	}

	/// <summary>
	/// Hooks every region's effect collection so removals and refreshes reach
	/// RegionEffects_EffectsCollectionChange; Releasing unhooks the same regions.
	/// </summary>
	public override System.Collections.IEnumerator OnWorldLoaded(World world)
	{
		yield return base.OnWorldLoaded(world);
		Region[] worldRegions = worldPositionningService.World.Regions;
		for (int i = 0; i < worldRegions.Length; i++)
		{
			worldRegions[i].Effects.EffectsCollectionChange += RegionEffects_EffectsCollectionChange;
		}
	}

	/// <summary>
	/// Re-registers every provider at turn start: each refresh drops that provider's effects and
	/// posts a new order. providersEntities is not changed inside the loop, so enumeration stays
	/// valid; a GUID no longer in the repository is logged and skipped.
	/// </summary>
	public void GameClient_Turn_Begin()
	{
		foreach (GameEntityGUID providersEntity in providersEntities)
		{
			if (gameEntityRepositoryService.TryGetValue<IRegionalEffectsProviderGameEntity>(providersEntity, out var entity))
			{
				RefreshRegionEffects(entity);
			}
			else
			{
				Cyrotor.Diagnostics.LogError("Could not retrieve entity with GUID {0}.", providersEntity);
			}
		}
	}

	/// <summary>
	/// Resolves the entity, finds the effect by scanning all regions, then compares GUIDs against
	/// the entity's current effects; if either lookup fails it returns false.
	/// </summary>
	public bool EntityContainsEffect(GameEntityGUID entityGUID, ulong effectGUID)
	{
		if (!gameEntityRepositoryService.TryGetValue<IRegionalEffectsConcernedGameEntity>(entityGUID, out var entity))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find entity with guid {0}.", entityGUID);
			}
			return false;
		}
		if (!TryGetRegionalEffect(effectGUID, out var regionalEffect))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find regional effect with guid {0}", effectGUID);
			}
			return false;
		}
		return EntityContainsEffect(entity, regionalEffect);
	}

	/// <summary>
	/// Returns an empty array, never null, when either GUID fails to resolve.
	/// </summary>
	public RegionalEffect[] GetEffectsInEntityByProvider(GameEntityGUID affectedGUID, GameEntityGUID providerGUID)
	{
		if (!gameEntityRepositoryService.TryGetValue<IRegionalEffectsConcernedGameEntity>(affectedGUID, out var entity))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find entity with guid {0}.", affectedGUID);
			}
			return new RegionalEffect[0];
		}
		if (!gameEntityRepositoryService.TryGetValue<IRegionalEffectsProviderGameEntity>(providerGUID, out var provider))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find entity with guid {0}.", providerGUID);
			}
			return new RegionalEffect[0];
		}
		return GetEffectsInEntityByProvider(entity, provider);
	}

	/// <summary>
	/// The region is looked up by index through the world positioning service; a null region yields
	/// an empty array.
	/// </summary>
	public RegionalEffect[] GetEffectsInRegionByProvider(int regionIndex, GameEntityGUID providerGUID)
	{
		Region region = worldPositionningService.GetRegion(regionIndex);
		if (region == null)
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find region with index {0}", regionIndex);
			}
			return new RegionalEffect[0];
		}
		if (!gameEntityRepositoryService.TryGetValue<IRegionalEffectsProviderGameEntity>(providerGUID, out var entity))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find entity with guid {0}.", providerGUID);
			}
			return new RegionalEffect[0];
		}
		return GetEffectsInRegionByProvider(region, entity);
	}

	public IRegionalEffectsConcernedGameEntity[] GetEntitiesAffectedByProvider(GameEntityGUID providerGUID)
	{
		if (!gameEntityRepositoryService.TryGetValue<IRegionalEffectsProviderGameEntity>(providerGUID, out var entity))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find entity with guid {0}.", providerGUID);
			}
			return new IRegionalEffectsConcernedGameEntity[0];
		}
		return GetEntitiesAffectedByProvider(entity);
	}

	public IRegionalEffectsConcernedGameEntity[] GetEntitiesAffectedByRegion(int regionIndex)
	{
		Region region = worldPositionningService.GetRegion(regionIndex);
		if (region == null)
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find region with index {0}", regionIndex);
			}
			return new IRegionalEffectsConcernedGameEntity[0];
		}
		return GetEntitiesAffectedByRegion(region);
	}

	public Region[] GetRegionsAffectedByProvider(GameEntityGUID providerGUID)
	{
		if (!gameEntityRepositoryService.TryGetValue<IRegionalEffectsProviderGameEntity>(providerGUID, out var entity))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find entity with guid {0}.", providerGUID);
			}
			return new Region[0];
		}
		return GetRegionsAffectedByProvider(entity);
	}

	public bool IsEntityAffectedByProvider(GameEntityGUID affectedGUID, GameEntityGUID providerGUID)
	{
		if (!gameEntityRepositoryService.TryGetValue<IRegionalEffectsConcernedGameEntity>(affectedGUID, out var entity))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find entity with guid {0}.", affectedGUID);
			}
			return false;
		}
		if (!gameEntityRepositoryService.TryGetValue<IRegionalEffectsProviderGameEntity>(providerGUID, out var provider))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find entity with guid {0}.", providerGUID);
			}
			return false;
		}
		return IsEntityAffectedByProvider(entity, provider);
	}

	public bool IsEntityAffectedByRegion(GameEntityGUID affectedGUID, int regionIndex)
	{
		if (!gameEntityRepositoryService.TryGetValue<IRegionalEffectsConcernedGameEntity>(affectedGUID, out var entity))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find entity with guid {0}.", affectedGUID);
			}
			return false;
		}
		Region region = worldPositionningService.GetRegion(regionIndex);
		if (region == null)
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find region with index {0}", regionIndex);
			}
			return false;
		}
		return IsEntityAffectedByRegion(entity, region);
	}

	/// <summary>
	/// Runs once a registration order has been processed; if the provider is gone it returns
	/// without recording anything. Each effect GUID goes into regionsByEffects through
	/// Dictionary.Add, which throws on a GUID already present, and is appended to the provider's
	/// list, which is created on first use.
	/// </summary>
	public void OrderRegisterRegionalEffectsProcessed(OrderRegisterRegionalEffects order)
	{
		if (!gameEntityRepositoryService.TryGetValue<IRegionalEffectsProviderGameEntity>(order.EffectsProviderGUID, out var entity))
		{
			return;
		}
		List<Region> touchedRegions = new List<Region>();
		for (int i = 0; i < order.EffectsData.Length; i++)
		{
			OrderRegisterRegionalEffects.EffectData effectData = order.EffectsData[i];
			Region region = worldPositionningService.GetRegion(effectData.TargetRegionIndex);
			ulong effectGUID = effectData.GUID;
			regionsByEffects.Add(effectGUID, region);
			if (!effectsByProviders.ContainsKey(entity.GUID))
			{
				effectsByProviders.Add(entity.GUID, new List<ulong>());
			}
			effectsByProviders[entity.GUID].Add(effectGUID);
			// Each region is refreshed once per order: effects targeting regions 4, 4 and 7 give
			// touchedRegions [4, 7] and two refreshes.
			if (!touchedRegions.Contains(region))
			{
				touchedRegions.Add(region);
			}
		}
		// Only entities standing in a touched region are refreshed; entities elsewhere keep their
		// effects.
		for (int j = 0; j < touchedRegions.Count; j++)
		{
			RefreshEntityEffectsOnRegion(touchedRegions[j]);
		}
	}

	public bool RegionContainsEffect(int regionIndex, ulong effectGUID)
	{
		Region region = worldPositionningService.GetRegion(regionIndex);
		if (region == null)
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find region with index {0}", regionIndex);
			}
			return false;
		}
		if (!TryGetRegionalEffect(effectGUID, out var regionalEffect))
		{
			if (logPublicInterfaceErrors)
			{
				Cyrotor.Diagnostics.LogError("Could not find regional effect with guid {0}", effectGUID);
			}
			return false;
		}
		return RegionContainsEffect(region, regionalEffect);
	}

	/// <summary>
	/// The owner comes from the effect's OwnerGUID, not from effectsByProviders, so any effect
	/// found in a region can yield an owner.
	/// </summary>
	public bool TryGetEffectOwner(ulong effectGUID, out IRegionalEffectsProviderGameEntity effectOwner)
	{
		if (TryGetRegionalEffect(effectGUID, out var regionalEffect))
		{
			return gameEntityRepositoryService.TryGetValue<IRegionalEffectsProviderGameEntity>(regionalEffect.OwnerGUID, out effectOwner);
		}
		effectOwner = null;
		return false;
	}

	/// <summary>
	/// Linear scan of every region; the first region whose collection contains the GUID answers,
	/// and a GUID found in no region gives null and false.
	/// </summary>
	public bool TryGetRegionalEffect(ulong effectGUID, out RegionalEffect regionalEffect)
	{
		Region[] regions = worldPositionningService.World.Regions;
		for (int i = 0; i < regions.Length; i++)
		{
			if (regions[i].Effects.ContainsEffect(effectGUID))
			{
				return regions[i].Effects.TryGetEffectFromGUID(effectGUID, out regionalEffect);
			}
		}
		regionalEffect = null;
		return false;
	}

	/// <summary>
	/// Each step checks for null, so release also works when binding did not complete; handlers are
	/// removed before the collections are dropped.
	/// </summary>
	protected override void Releasing()
	{
		base.Releasing();
		if (eventService != null)
		{
			eventService.EventRaise -= EventService_EventRaise;
			eventService = null;
		}
		if (gameEntityRepositoryService != null)
		{
			gameEntityRepositoryService.GameEntityRepositoryChange -= GameEntityRepositoryService_GameEntityRepositoryChange;
			gameEntityRepositoryService.GameEntityUnregistered -= GameEntityRepositoryService_GameEntityUnregistered;
			gameEntityRepositoryService = null;
		}
		// Regions are unhooked only while the world still exists; otherwise the service reference
		// is kept.
		if (worldPositionningService != null && worldPositionningService.World != null)
		{
			Region[] regions = worldPositionningService.World.Regions;
			for (int i = 0; i < regions.Length; i++)
			{
				regions[i].Effects.EffectsCollectionChange -= RegionEffects_EffectsCollectionChange;
			}
			worldPositionningService = null;
		}
		if (concernedEntities != null)
		{
			concernedEntities.Clear();
		}
		if (providersEntities != null)
		{
			providersEntities.Clear();
		}
		if (effectsByProviders != null)
		{
			effectsByProviders.Clear();
		}
		if (regionsByEffects != null)
		{
			regionsByEffects.Clear();
		}
		concernedEntities = null;
		providersEntities = null;
		effectsByProviders = null;
		regionsByEffects = null;
		regionalEffectDefinitions = null;
	}

	/// <summary>
	/// Adds the effects of the region under the entity's position. The relevance check skips the
	/// position test because the region was already chosen from that position, and effects whose
	/// GUID the entity already holds are not added a second time.
	/// </summary>
	private void ApplyEntityEffects(IRegionalEffectsConcernedGameEntity entity)
	{
		Region region = worldPositionningService.GetRegion(entity.WorldPosition);
		if (region != null && region.Effects != null)
		{
			RegionalEffect[] relevantEffects = region.Effects.RetrieveRelevantEffects(entity, checkPosition: false);
			for (int i = 0; i < relevantEffects.Length; i++)
			{
				// Uses the public GUID overload, which resolves the entity in the repository again
				// and logs if it is missing.
				if (!EntityContainsEffect(entity.GUID, relevantEffects[i].GUID))
				{
					entity.AddRegionalEffect(relevantEffects[i]);
				}
			}
		}
	}

	private void ClearEntityEffects(IRegionalEffectsConcernedGameEntity entity)
	{
		entity.ClearRegionalEffects();
	}

	/// <summary>
	/// Posts a registration order through the empire's server controller; where that controller is
	/// null nothing is posted and this call gives the provider no effects.
	/// </summary>
	private void ApplyProvidedEffects(IRegionalEffectsProviderGameEntity entity)
	{
		if (entity.Empire.PlayerControllers.Server != null)
		{
			entity.Empire.PlayerControllers.Server.PostOrder(new OrderRegisterRegionalEffects(entity.GUID));
		}
	}

	/// <summary>
	/// Walks the provider's effect GUIDs from last to first, unregistering each from its region's
	/// effects and dropping it from regionsByEffects, then removes the provider's list. A provider
	/// without an entry is left untouched.
	/// </summary>
	private void ClearProvidedEffects(GameEntityGUID entityGUID)
	{
		if (!effectsByProviders.ContainsKey(entityGUID))
		{
			return;
		}
		List<ulong> effectGUIDs = effectsByProviders[entityGUID];
		for (int i = effectGUIDs.Count - 1; i >= 0; i--)
		{
			GameEntityGUID key = (GameEntityGUID)effectGUIDs[i];
			// If the region's collection raises a Remove change here,
			// RegionEffects_EffectsCollectionChange refreshes the entities standing in that
			// region.
			regionsByEffects[key].Effects.Unregister(key);
			regionsByEffects.Remove(key);
		}
		effectsByProviders[entityGUID].Clear();
		effectsByProviders.Remove(entityGUID);
	}

	/// <summary>
	/// Empties every region's effect collection; called only when the repository is cleared.
	/// </summary>
	private void ClearAllRegisteredEffects()
	{
		Region[] regions = worldPositionningService.World.Regions;
		for (int i = 0; i < regions.Length; i++)
		{
			regions[i].Effects.Clear();
		}
	}

	/// <summary>
	/// Matches by GUID only, over a snapshot of the entity's effects taken with ToArray.
	/// </summary>
	private bool EntityContainsEffect(IRegionalEffectsConcernedGameEntity entity, RegionalEffect regionalEffect)
	{
		RegionalEffect[] regionalEffects = entity.GetRegionalEffects().ToArray();
		for (int i = 0; i < regionalEffects.Length; i++)
		{
			if (regionalEffects[i].GUID == regionalEffect.GUID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Dispatches on the event's exact runtime type; types without a handler are ignored.
	/// </summary>
	private void EventService_EventRaise(object sender, Cyrotor.Unity.Event.EventRaiseEventArgs e)
	{
		if (eventHandlers.TryGetValue(e.RaisedEvent.GetType(), out var handler))
		{
			handler(e.RaisedEvent);
		}
	}

	/// <summary>
	/// A taming or a return to the wild changes which empire owns a Kaiju, so all Kaiju providers
	/// are re-registered; a loss is not heard, since its return to the wild follows it at once and
	/// a second order would register the effects twice. The GUIDs are gathered first because ClearProvidedEffects and
	/// ApplyProvidedEffects may not run during enumeration of providersEntities.
	/// </summary>
	private void KaijuChanged_EventHandler(Cyrotor.Unity.Event.Event raisedEvent)
	{
		List<Kaiju> kaijus = new List<Kaiju>();
		foreach (GameEntityGUID providersEntity in providersEntities)
		{
			if (gameEntityRepositoryService.TryGetValue(providersEntity, out Kaiju kaiju))
			{
				kaijus.Add(kaiju);
			}
		}
		for (int i = 0; i < kaijus.Count; i++)
		{
			ClearProvidedEffects(kaijus[i].GUID);
		}
		for (int j = 0; j < kaijus.Count; j++)
		{
			ApplyProvidedEffects(kaijus[j]);
		}
	}

	/// <summary>
	/// On Add, the entity is tested against both interfaces independently, so one that is both
	/// concerned and provider is tracked in both sets and gets both refreshes and both
	/// subscriptions. Actions other than Add and Clear are ignored.
	/// </summary>
	private void GameEntityRepositoryService_GameEntityRepositoryChange(object sender, GameEntityRepositoryChangeEventArgs e)
	{
		if (e.Action == GameEntityRepositoryChangeAction.Add)
		{
			if (gameEntityRepositoryService.TryGetValue((GameEntityGUID)e.GameEntityGuid, out IGameEntity gameEntity))
			{
				if (gameEntity is IRegionalEffectsConcernedGameEntity)
				{
					IRegionalEffectsConcernedGameEntity regionalEffectsConcernedGameEntity = gameEntity as IRegionalEffectsConcernedGameEntity;
					concernedEntities.Add((GameEntityGUID)e.GameEntityGuid);
					RefreshEntityEffects(regionalEffectsConcernedGameEntity);
					// Later refreshes of this entity are driven by its own refresh event.
					regionalEffectsConcernedGameEntity.RefreshAppliedRegionEffects += AffectableEntity_RefreshAppliedRegionEffects;
				}
				if (gameEntity is IRegionalEffectsProviderGameEntity)
				{
					IRegionalEffectsProviderGameEntity regionalEffectsProviderGameEntity = gameEntity as IRegionalEffectsProviderGameEntity;
					providersEntities.Add((GameEntityGUID)e.GameEntityGuid);
					// The provider's refresh posts a registration order; its effects reach regions
					// only once that order is processed.
					RefreshRegionEffects(regionalEffectsProviderGameEntity);
					regionalEffectsProviderGameEntity.RefreshProvidedRegionEffects += ProviderEntity_RefreshProvidedRegionEffects;
				}
			}
		}
		else if (e.Action == GameEntityRepositoryChangeAction.Clear)
		{
			concernedEntities.Clear();
			providersEntities.Clear();
			ClearAllRegisteredEffects();
		}
	}

	/// <summary>
	/// A provider's effects are removed from regions before its GUID leaves the set. When
	/// e.GameEntity is null, tracking is still dropped but the entity's handler is not
	/// unsubscribed.
	/// </summary>
	private void GameEntityRepositoryService_GameEntityUnregistered(object sender, GameEntityUnregisteredEventArgs e)
	{
		if (concernedEntities.Contains((GameEntityGUID)e.GUID))
		{
			concernedEntities.Remove((GameEntityGUID)e.GUID);
			if (e.GameEntity != null)
			{
				IRegionalEffectsConcernedGameEntity regionalEffectsConcernedGameEntity = e.GameEntity as IRegionalEffectsConcernedGameEntity;
				regionalEffectsConcernedGameEntity.RefreshAppliedRegionEffects -= AffectableEntity_RefreshAppliedRegionEffects;
			}
		}
		if (providersEntities.Contains((GameEntityGUID)e.GUID))
		{
			ClearProvidedEffects((GameEntityGUID)e.GUID);
			providersEntities.Remove((GameEntityGUID)e.GUID);
			if (e.GameEntity != null)
			{
				IRegionalEffectsProviderGameEntity regionalEffectsProviderGameEntity = e.GameEntity as IRegionalEffectsProviderGameEntity;
				regionalEffectsProviderGameEntity.RefreshProvidedRegionEffects -= ProviderEntity_RefreshProvidedRegionEffects;
			}
		}
	}

	/// <summary>
	/// Each of the provider's effect GUIDs is looked up across all regions and kept if the affected
	/// entity holds that GUID; the public overload re-resolves the entity for every check.
	/// </summary>
	private RegionalEffect[] GetEffectsInEntityByProvider(IRegionalEffectsConcernedGameEntity affected, IRegionalEffectsProviderGameEntity provider)
	{
		List<RegionalEffect> effects = new List<RegionalEffect>();
		for (int i = 0; i < effectsByProviders[provider.GUID].Count; i++)
		{
			if (TryGetRegionalEffect(effectsByProviders[provider.GUID][i], out var regionalEffect) && EntityContainsEffect(affected.GUID, regionalEffect.GUID))
			{
				effects.Add(regionalEffect);
			}
		}
		return effects.ToArray();
	}

	private RegionalEffect[] GetEffectsInRegionByProvider(Region region, IRegionalEffectsProviderGameEntity provider)
	{
		List<RegionalEffect> effects = new List<RegionalEffect>();
		for (int i = 0; i < effectsByProviders[provider.GUID].Count; i++)
		{
			if (region.Effects.TryGetEffectFromGUID(effectsByProviders[provider.GUID][i], out var regionalEffect))
			{
				effects.Add(regionalEffect);
			}
		}
		return effects.ToArray();
	}

	/// <summary>
	/// Checks every tracked concerned entity through the public GUID overload of
	/// IsEntityAffectedByProvider, which resolves both entities again.
	/// </summary>
	private IRegionalEffectsConcernedGameEntity[] GetEntitiesAffectedByProvider(IRegionalEffectsProviderGameEntity provider)
	{
		List<IRegionalEffectsConcernedGameEntity> affectedEntities = new List<IRegionalEffectsConcernedGameEntity>();
		foreach (GameEntityGUID concernedEntity in concernedEntities)
		{
			if (gameEntityRepositoryService.TryGetValue<IRegionalEffectsConcernedGameEntity>(concernedEntity, out var entity) && IsEntityAffectedByProvider(entity.GUID, provider.GUID))
			{
				affectedEntities.Add(entity);
			}
		}
		return affectedEntities.ToArray();
	}

	/// <summary>
	/// Passes the GUID and region index to the public overload, which looks the region up again by
	/// index.
	/// </summary>
	private IRegionalEffectsConcernedGameEntity[] GetEntitiesAffectedByRegion(Region region)
	{
		List<IRegionalEffectsConcernedGameEntity> affectedEntities = new List<IRegionalEffectsConcernedGameEntity>();
		foreach (GameEntityGUID concernedEntity in concernedEntities)
		{
			if (gameEntityRepositoryService.TryGetValue<IRegionalEffectsConcernedGameEntity>(concernedEntity, out var entity) && IsEntityAffectedByRegion(concernedEntity, region.Index))
			{
				affectedEntities.Add(entity);
			}
		}
		return affectedEntities.ToArray();
	}

	/// <summary>
	/// Returns each region holding at least one of the provider's effects once, in first-seen
	/// order: effects in regions 7, 3 and 7 give [7, 3].
	/// </summary>
	private Region[] GetRegionsAffectedByProvider(IRegionalEffectsProviderGameEntity provider)
	{
		List<Region> affectedRegions = new List<Region>();
		for (int i = 0; i < effectsByProviders[provider.GUID].Count; i++)
		{
			Region region = regionsByEffects[effectsByProviders[provider.GUID][i]];
			if (!affectedRegions.Contains(region))
			{
				affectedRegions.Add(region);
			}
		}
		return affectedRegions.ToArray();
	}

	/// <summary>
	/// True as soon as any GUID in the provider's list appears among the affected entity's effects;
	/// the entity's effects are re-read with GetRegionalEffects on every outer pass.
	/// </summary>
	private bool IsEntityAffectedByProvider(IRegionalEffectsConcernedGameEntity affected, IRegionalEffectsProviderGameEntity provider)
	{
		for (int i = 0; i < effectsByProviders[provider.GUID].Count; i++)
		{
			RegionalEffect[] regionalEffects = affected.GetRegionalEffects().ToArray();
			for (int j = 0; j < regionalEffects.Length; j++)
			{
				if (regionalEffects[j].GUID == effectsByProviders[provider.GUID][i])
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Maps each of the entity's effects to its region through regionsByEffects and compares region
	/// indices; every effect the entity holds must be in that map, since it is read with the
	/// indexer.
	/// </summary>
	private bool IsEntityAffectedByRegion(IRegionalEffectsConcernedGameEntity affected, Region region)
	{
		RegionalEffect[] regionalEffects = affected.GetRegionalEffects().ToArray();
		for (int i = 0; i < regionalEffects.Length; i++)
		{
			if (regionsByEffects[regionalEffects[i].GUID].Index == region.Index)
			{
				return true;
			}
		}
		return false;
	}

	private void AffectableEntity_RefreshAppliedRegionEffects(IRegionalEffectsConcernedGameEntity entity)
	{
		RefreshEntityEffects(entity);
	}

	private void ProviderEntity_RefreshProvidedRegionEffects(IRegionalEffectsProviderGameEntity entity)
	{
		RefreshRegionEffects(entity);
	}

	/// <summary>
	/// Clearing comes first, so an entity with an invalid position ends with no regional effects at
	/// all.
	/// </summary>
	private void RefreshEntityEffects(IRegionalEffectsConcernedGameEntity entity)
	{
		ClearEntityEffects(entity);
		if (entity.WorldPosition.IsValid)
		{
			ApplyEntityEffects(entity);
		}
	}

	/// <summary>
	/// Refreshes only entities whose position lies in the region; tracked GUIDs missing from the
	/// repository are logged on every call.
	/// </summary>
	private void RefreshEntityEffectsOnRegion(Region region)
	{
		foreach (GameEntityGUID concernedEntity in concernedEntities)
		{
			if (gameEntityRepositoryService.TryGetValue<IRegionalEffectsConcernedGameEntity>(concernedEntity, out var entity))
			{
				if (region.ContainsWorldPosition(entity.WorldPosition))
				{
					RefreshEntityEffects(entity);
				}
			}
			else
			{
				Cyrotor.Diagnostics.LogError("Could not retrieve entity with GUID {0}.", concernedEntity);
			}
		}
	}

	/// <summary>
	/// Drop then re-post: the provider's effects are absent from regions until the new order is
	/// processed.
	/// </summary>
	private void RefreshRegionEffects(IRegionalEffectsProviderGameEntity entity)
	{
		ClearProvidedEffects(entity.GUID);
		ApplyProvidedEffects(entity);
	}

	private bool RegionContainsEffect(Region region, RegionalEffect regionalEffect)
	{
		return region.Effects.ContainsEffect(regionalEffect.GUID);
	}

	/// <summary>
	/// Only Remove and Refresh changes refresh entities; Add is not handled here, and effects from
	/// a processed order reach entities through OrderRegisterRegionalEffectsProcessed.
	/// </summary>
	private void RegionEffects_EffectsCollectionChange(object sender, CollectionChangeEventArgs e)
	{
		Cyrotor.Diagnostics.Assert(sender is RegionEffects);
		Region region = (sender as RegionEffects).Region;
		if (e.Action == CollectionChangeAction.Remove || e.Action == CollectionChangeAction.Refresh)
		{
			RefreshEntityEffectsOnRegion(region);
		}
	}

	/// <summary>
	/// Both Kaiju events share one handler; calling this twice would throw, since Dictionary.Add
	/// rejects a duplicate key.
	/// </summary>
	private void RegisterEventHandlers()
	{
		eventHandlers.Add(typeof(EventKaijuReturnToWild), KaijuChanged_EventHandler);
		eventHandlers.Add(typeof(EventKaijuTamed), KaijuChanged_EventHandler);
	}
}
