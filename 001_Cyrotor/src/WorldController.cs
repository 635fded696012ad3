/*
 * Turns a World into patches of tiles and keeps one world entity for each game entity or encounter
 * whose exact type appears in WorldEntityTypes. Initialize must run before GetWorldPatch, because
 * it sets World and the patch array. Load stores the technique, subscribes to both repositories
 * and creates world entities for what already exists. Later registrations and removals keep the
 * worldEntities dictionary in step. Each world entity is ignited in a coroutine and, if it
 * supports culling, is then passed to the technique's culling service. Unload unsubscribes and
 * releases every entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// Holds the world that a world view technique shows: its patches, squares of tiles whose
/// transforms root what stands on them, and the world entities of the game's entities and of its
/// encounters. Each game entity of a type that has a world entity gets one from the technique's
/// entity factory when the technique loads or when the entity (or the encounter) is registered,
/// and loses it when the entity goes. Once ignited, a world entity with culling is told to the
/// technique's culling service.
/// </summary>
public class WorldController : Behaviour
{
	/// <summary>
	/// Tile rows per patch. Initialize rounds the patch count up, so the last patch row can be
	/// partly empty.
	/// </summary>
	public int HexaRowPerPatch = 4;

	public int HexaColumnPerPatch = 4;

	/// <summary>
	/// Looked up by gameEntity.GetType(), so a subclass of a listed type gets no world entity
	/// unless it has its own entry. Army and KaijuArmy both map to WorldArmy.
	/// </summary>
	private static readonly Dictionary<Type, Func<IWorldEntityFactoryService, GameEntityGUID, Transform, WorldEntity>> WorldEntityTypes = new Dictionary<Type, Func<IWorldEntityFactoryService, GameEntityGUID, Transform, WorldEntity>>
	{
		{ typeof(District), (factory, guid, parent) => factory.Create<WorldDistrict>(guid, parent) },
		{ typeof(PointOfInterest), (factory, guid, parent) => factory.Create<WorldPointOfInterest>(guid, parent) },
		{ typeof(Army), (factory, guid, parent) => factory.Create<WorldArmy>(guid, parent) },
		{ typeof(KaijuArmy), (factory, guid, parent) => factory.Create<WorldArmy>(guid, parent) },
		{ typeof(KaijuGarrison), (factory, guid, parent) => factory.Create<WorldKaiju>(guid, parent) },
		{ typeof(CreepingNode), (factory, guid, parent) => factory.Create<WorldCreepingNode>(guid, parent) },
		{ typeof(MapBoost), (factory, guid, parent) => factory.Create<WorldMapBoost>(guid, parent) },
		{ typeof(QuestMarker), (factory, guid, parent) => factory.Create<WorldMarker>(guid, parent) },
		{ typeof(Encounter), (factory, guid, parent) => factory.Create<WorldEncounter>(guid, parent) },
		{ typeof(Construction), (factory, guid, parent) => factory.Create<WorldConstruction>(guid, parent) }
	};

	/// <summary>
	/// Keyed by GUID, so each entity has at most one world entity. TryGetWorldEntity also rejects
	/// an entry that compares equal to null.
	/// </summary>
	private readonly Dictionary<GameEntityGUID, WorldEntity> worldEntities = new Dictionary<GameEntityGUID, WorldEntity>();

	/// <summary>
	/// Flat row-major array with PatchRowCount * PatchColumnCount entries. A patch sits at index
	/// patchRow * PatchColumnCount + patchColumn.
	/// </summary>
	private WorldPatch[] worldPatches;

	private WorldViewTechnique worldViewTechnique;

	private IGameEntityRepositoryService gameEntityRepositoryService;

	private IEncounterRepositoryService encounterRepositoryService;

	public World World { get; private set; }

	public WorldAtlas WorldAtlas
	{
		get
		{
			return this.World.Atlas;
		}
	}

	public int PatchRowCount { get; private set; }

	public int PatchColumnCount { get; private set; }

	public IEnumerable<WorldEntity> WorldEntities
	{
		get
		{
			return this.worldEntities.Values;
		}
	}

	/// <summary>
	/// Makes the world's patches, each rooted at the absolute position of its first tile, with the
	/// renderer of its terrain.
	/// </summary>
	public void Initialize(World world)
	{
		this.World = world;
		// Ceiling division. For example, 10 rows at 4 per patch gives (10 + 3) / 4 = 3 patch rows,
		// and the last one holds only rows 8 and 9.
		this.PatchRowCount = (world.WorldParameters.Rows + this.HexaRowPerPatch - 1) / this.HexaRowPerPatch;
		this.PatchColumnCount = (world.WorldParameters.Columns + this.HexaColumnPerPatch - 1) / this.HexaColumnPerPatch;
		this.worldPatches = new WorldPatch[this.PatchRowCount * this.PatchColumnCount];
		for (int row = 0; row < this.PatchRowCount; row++)
		{
			for (int column = 0; column < this.PatchColumnCount; column++)
			{
				GameObject patchObject = new GameObject(string.Format("WorldPatch({0}, {1})", row, column));
				patchObject.transform.SetParent(base.transform, false);
				WorldPatch worldPatch = patchObject.AddComponent<WorldPatch>();
				patchObject.AddComponent<DefaultTerrainPatchRenderer>().WorldViewTechnique = base.GetComponent<WorldViewTechnique>();
				// Each patch is placed at the absolute position of its first tile, (row *
				// HexaRowPerPatch, column * HexaColumnPerPatch).
				worldPatch.AbsoluteWorldPosition2D = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D(row * this.HexaRowPerPatch, column * this.HexaColumnPerPatch);
				patchObject.transform.position = worldPatch.AbsoluteWorldPosition2D;
				this.worldPatches[row * this.PatchColumnCount + column] = worldPatch;
			}
		}
	}

	public WorldPatch GetWorldPatch(WorldPosition worldPosition)
	{
		// A position outside the world gets null instead of an index past the array.
		if (!this.World.WorldParameters.Contains(worldPosition))
		{
			return null;
		}
		// Integer division finds the patch. For example, with 4x4 patches and 3 patch columns,
		// tile (9, 5) gives 9 / 4 = 2 and 5 / 4 = 1, so the index is 2 * 3 + 1 = 7.
		return this.worldPatches[worldPosition.Row / this.HexaRowPerPatch * this.PatchColumnCount + worldPosition.Column / this.HexaColumnPerPatch];
	}

	public bool TryGetWorldEntity(GameEntityGUID guid, out WorldEntity worldEntity)
	{
		return this.worldEntities.TryGetValue(guid, out worldEntity) && worldEntity != null;
	}

	/// <summary>
	/// Makes the world entities of the game's entities, then follows the entity registry.
	/// </summary>
	public IEnumerator Load(WorldViewTechnique worldViewTechnique, Game game)
	{
		this.worldViewTechnique = worldViewTechnique;
		this.gameEntityRepositoryService = game.Services.GetService<IGameEntityRepositoryService>();
		// The subscriptions are made before the existing entities are created. CreateWorldEntity
		// skips GUIDs it already holds, so an entity that arrives through both paths gets one
		// world entity.
		this.gameEntityRepositoryService.GameEntityRepositoryChange += this.GameEntityRepositoryService_GameEntityRepositoryChange;
		this.encounterRepositoryService = game.Services.GetService<IEncounterRepositoryService>();
		this.encounterRepositoryService.EncounterRepositoryChange += this.EncounterRepositoryService_EncounterRepositoryChange;
		// Encounters join the game entities here and go through the same type table.
		foreach (IGameEntity gameEntity in ((IEnumerable<IGameEntity>)this.gameEntityRepositoryService).Concat(this.encounterRepositoryService).ToList())
		{
			this.CreateWorldEntity(gameEntity);
		}
		yield break;
	}

	public void Unload()
	{
		// The null checks let Unload run before Load or run twice without unsubscribing twice.
		if (this.gameEntityRepositoryService != null)
		{
			this.gameEntityRepositoryService.GameEntityRepositoryChange -= this.GameEntityRepositoryService_GameEntityRepositoryChange;
			this.gameEntityRepositoryService = null;
		}
		if (this.encounterRepositoryService != null)
		{
			this.encounterRepositoryService.EncounterRepositoryChange -= this.EncounterRepositoryService_EncounterRepositoryChange;
			this.encounterRepositoryService = null;
		}
		// The keys are copied first because ReleaseWorldEntity removes entries, and removing from
		// a dictionary while enumerating it would throw.
		foreach (GameEntityGUID guid in this.worldEntities.Keys.ToList())
		{
			this.ReleaseWorldEntity(guid);
		}
	}

	private void CreateWorldEntity(IGameEntity gameEntity)
	{
		Func<IWorldEntityFactoryService, GameEntityGUID, Transform, WorldEntity> create;
		// A null entity, an already known GUID or an unlisted type creates nothing.
		if (gameEntity == null || this.worldEntities.ContainsKey(gameEntity.GUID) || !WorldController.WorldEntityTypes.TryGetValue(gameEntity.GetType(), out create))
		{
			return;
		}
		WorldEntity worldEntity = create(this.worldViewTechnique.GetService<IWorldEntityFactoryService>(), gameEntity.GUID, base.transform);
		// The entity is registered before ignition finishes, so a removal that arrives during
		// ignition still finds and releases it.
		this.worldEntities.Add(gameEntity.GUID, worldEntity);
		// A failed ignition is only logged by WorldEntity_Ignite_ExceptionHandler, and the entry
		// stays in the dictionary.
		base.StartCoroutine(this.IgniteWorldEntity(worldEntity, gameEntity), this.WorldEntity_Ignite_ExceptionHandler);
	}

	private IEnumerator IgniteWorldEntity(WorldEntity worldEntity, IGameEntity gameEntity)
	{
		yield return worldEntity.Ignite(gameEntity, this.worldViewTechnique.Services);
		// The culling service is reached only after Ignite has completed without throwing.
		if (worldEntity is IWorldEntityWithCulling)
		{
			this.worldViewTechnique.GetService<IWorldEntityCullingService>().Touch((IWorldEntityWithCulling)worldEntity);
		}
	}

	private void ReleaseWorldEntity(GameEntityGUID guid)
	{
		WorldEntity worldEntity;
		if (this.worldEntities.TryGetValue(guid, out worldEntity))
		{
			this.worldEntities.Remove(guid);
			// Release is called only when the world entity exists and has a game entity bound. The
			// factory is told about the GUID in either case.
			if (worldEntity != null && worldEntity.GameEntity != null)
			{
				worldEntity.Release();
			}
			this.worldViewTechnique.GetService<IWorldEntityFactoryService>().Release(guid);
		}
	}

	private void GameEntityRepositoryService_GameEntityRepositoryChange(object sender, GameEntityRepositoryChangeEventArgs e)
	{
		// Only Add and Remove are handled, and other actions are ignored.
		switch (e.Action)
		{
		case GameEntityRepositoryChangeAction.Add:
			this.CreateWorldEntity(this.gameEntityRepositoryService[e.GameEntityGuid]);
			break;
		case GameEntityRepositoryChangeAction.Remove:
			this.ReleaseWorldEntity(e.GameEntityGuid);
			break;
		}
	}

	private void EncounterRepositoryService_EncounterRepositoryChange(object sender, EncounterRepositoryChangeEventArgs e)
	{
		// Encounters follow the same create and release path as game entities, keyed by their own
		// GUIDs.
		switch (e.Action)
		{
		case EncounterRepositoryChangeAction.Add:
			this.CreateWorldEntity(this.encounterRepositoryService[e.EncounterGUID]);
			break;
		case EncounterRepositoryChangeAction.Remove:
			this.ReleaseWorldEntity(e.EncounterGUID);
			break;
		}
	}

	private void WorldEntity_Ignite_ExceptionHandler(object sender, CoroutineExceptionEventArgs e)
	{
		Diagnostics.LogError("A world entity could not be ignited: {0}", e.Exception.ToString());
	}
}
