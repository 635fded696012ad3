using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;

/// <summary>
/// The map boosts of pack 19. When the world is loaded, a tile of each land region is picked as a
/// spawn; as each season begins, while the pack is shared, each spawn without a boost gets one
/// (of each kind of the database in turn), and the boosts taken come back. An army that enters a
/// boost's tile, or stands on it when it comes, takes it: its units hold the boost's descriptors.
/// </summary>
public class MapBoostManager : GameAncillary, IService, IMapBoostService
{
	private readonly List<MapBoostSpawnInfo> mapBoostSpawns = new List<MapBoostSpawnInfo>();

	private World world;

	private bool mapBoostRemovalOrdered;

	private IGameEntityRepositoryService gameEntityRepositoryService;

	private IWorldPositionningService worldPositionningService;

	private ISeasonService seasonService;

	public MapBoostManager()
	{
		this.MapBoosts = new Dictionary<ulong, MapBoost>();
	}

	public Dictionary<ulong, MapBoost> MapBoosts { get; private set; }

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		yield return base.BindService<IGameEntityRepositoryService>(serviceContainer, (IGameEntityRepositoryService service) => this.gameEntityRepositoryService = service);
		yield return base.BindService<IWorldPositionningService>(serviceContainer, (IWorldPositionningService service) => this.worldPositionningService = service);
		yield return base.BindService<ISeasonService>(serviceContainer, (ISeasonService service) => this.seasonService = service);
		serviceContainer.AddService<IMapBoostService>(this);
	}

	/// <summary>
	/// Every peer loads the same world and picks its spawns with the same seed.
	/// </summary>
	public override IEnumerator OnWorldLoaded(World world)
	{
		yield return base.OnWorldLoaded(world);
		this.world = world;
		this.PreselectMapBoostSpawns(1);
		this.seasonService.SeasonChange += this.SeasonService_SeasonChange;
	}

	public void PreselectMapBoostSpawns(int seed)
	{
		this.mapBoostSpawns.Clear();
		this.mapBoostSpawns.AddRange(this.world.PickTilePerLandRegion(seed, (WorldPosition tile) => !this.worldPositionningService.IsWaterTile(tile)).Select((WorldPosition tile) => new MapBoostSpawnInfo(tile)));
	}

	/// <summary>
	/// Each spawn without a boost gets one, of each kind in turn.
	/// </summary>
	public void SpawnMapBoosts()
	{
		MapBoostDefinition[] mapBoostDefinitions = Databases.GetDatabase<MapBoostDefinition>(true).ToArray();
		WorldPosition[] positions = this.mapBoostSpawns.Select((MapBoostSpawnInfo spawn) => spawn.WorldPosition).Where((WorldPosition position) => this.GetMapBoostAtPosition(position) == null).ToArray();
		this.AddMapBoosts(positions.Select((WorldPosition position) => this.gameEntityRepositoryService.GenerateGUID()).ToArray(), positions.Select((WorldPosition position, int index) => mapBoostDefinitions[index % mapBoostDefinitions.Length].Name.ToString()).ToArray(), positions);
	}

	public void AddMapBoosts(GameEntityGUID[] GUIDs, string[] mapBoostDefinitionNames, WorldPosition[] positions)
	{
		IDatabase<MapBoostDefinition> mapBoostDefinitions = Databases.GetDatabase<MapBoostDefinition>(true);
		for (int index = 0; index < GUIDs.Length; index++)
		{
			MapBoost mapBoost = new MapBoost(GUIDs[index], mapBoostDefinitions.GetValue(mapBoostDefinitionNames[index]), positions[index]);
			this.MapBoosts.Add(mapBoost.GUID, mapBoost);
			this.gameEntityRepositoryService.Register(mapBoost);
		}
	}

	/// <summary>
	/// The spawns get their boosts, and the boosts taken come back.
	/// </summary>
	public void DistributeMapBoosts()
	{
		this.SpawnMapBoosts();
		foreach (MapBoost mapBoost in this.MapBoosts.Values)
		{
			mapBoost.IsBuffAvailable = true;
		}
		this.CheckArmiesOverMapBoostAfterDistribution();
	}

	/// <summary>
	/// An available boost goes to the army's units, and is taken.
	/// </summary>
	public void ApplyBoostToArmy(Army army, MapBoost boost)
	{
		if (!boost.IsBuffAvailable)
		{
			return;
		}
		foreach (Unit unit in army.Units)
		{
			foreach (SimulationDescriptor descriptor in boost.MapBoostDefinition.Descriptors)
			{
				unit.AddDescriptor(descriptor, true);
			}
			unit.AppliedBoosts.Add(boost.MapBoostDefinition.Name);
		}
		army.CheckMapBoostOnUnits();
		boost.IsBuffAvailable = false;
		Diagnostics.Log("[MapBoosts] {0} takes {1} at {2}.", army.GUID, boost.MapBoostDefinition.Name, boost.WorldPosition);
	}

	public void CheckArmiesOverMapBoostAfterDistribution()
	{
		foreach (MapBoost mapBoost in this.MapBoosts.Values)
		{
			Army army = this.worldPositionningService.GetArmyAtPosition(mapBoost.WorldPosition);
			if (army != null)
			{
				this.ApplyBoostToArmy(army, mapBoost);
			}
		}
	}

	public void OrderMapBoostRemoval()
	{
		this.mapBoostRemovalOrdered = true;
	}

	/// <summary>
	/// Once ordered, the boosts leave the map.
	/// </summary>
	public void RemoveMapBoosts()
	{
		if (!this.mapBoostRemovalOrdered)
		{
			return;
		}
		foreach (MapBoost mapBoost in this.MapBoosts.Values)
		{
			this.gameEntityRepositoryService.Unregister(mapBoost);
		}
		this.MapBoosts.Clear();
		this.mapBoostRemovalOrdered = false;
	}

	public MapBoost GetMapBoostAtPosition(WorldPosition position)
	{
		return this.MapBoosts.Values.FirstOrDefault((MapBoost mapBoost) => mapBoost.WorldPosition == position);
	}

	public MapBoost[] GetMapBoostsAtRegion(Region region)
	{
		return this.MapBoosts.Values.Where((MapBoost mapBoost) => this.worldPositionningService.GetRegionIndex(mapBoost.WorldPosition) == region.Index).ToArray();
	}

	protected override void Releasing()
	{
		base.Releasing();
		if (this.seasonService != null)
		{
			this.seasonService.SeasonChange -= this.SeasonService_SeasonChange;
		}
	}

	private void SeasonService_SeasonChange(object sender, SeasonChangeEventArgs e)
	{
		IDownloadableContentService downloadableContentService = Services.GetService<IDownloadableContentService>();
		if (downloadableContentService != null && downloadableContentService.IsShared(DownloadableContent19.ReadOnlyName))
		{
			this.DistributeMapBoosts();
		}
	}
}
