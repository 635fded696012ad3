using System;
using System.Collections;
using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Utilities.Maps;

/// <summary>
/// The world-positions service: distances, neighbours, directions and regions of tiles, on the
/// hexagonal grid of the loaded world (odd rows shifted half a tile east).
/// </summary>
public class WorldPositionning : GameAncillary, IService, IWorldPositionningService
{
	/// <summary>
	/// The prevention bit of the tiles where no city extends: the water's.
	/// </summary>
	public const int PreventsDistrictTypeExtensionConstruction = 1;

	private GridMap<short> regionMap;

	private IGameEntityRepositoryService gameEntityRepositoryService;

	public World World { get; private set; }

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		yield return base.BindService<IGameEntityRepositoryService>(serviceContainer, delegate(IGameEntityRepositoryService service)
		{
			this.gameEntityRepositoryService = service;
		});
		serviceContainer.AddService<IWorldPositionningService>(this);
	}

	public override IEnumerator OnWorldLoaded(World world)
	{
		yield return base.OnWorldLoaded(world);
		this.World = world;
		this.regionMap = world.Atlas.GetMap(WorldAtlas.Maps.Regions) as GridMap<short>;
	}

	public int GetDistance(WorldPosition start, WorldPosition end)
	{
		return WorldPosition.GetDistance(start, end, this.World.WorldParameters.IsCyclicWorld, this.World.WorldParameters.Columns);
	}

	public WorldPosition GetNeighbourTile(WorldPosition worldPosition, WorldOrientation orientation, int distance = 1)
	{
		for (int step = 0; step < distance && worldPosition.IsValid; step++)
		{
			worldPosition = this.World.WorldParameters.GetNeighbourTile(worldPosition, orientation);
		}
		return worldPosition;
	}

	/// <summary>
	/// The direction from one tile to another: the one whose neighbour comes closest.
	/// </summary>
	public WorldOrientation GetOrientation(WorldPosition start, WorldPosition end)
	{
		WorldOrientation best = WorldOrientation.Undefined;
		int bestDistance = int.MaxValue;
		for (int orientation = 0; orientation < (int)WorldOrientation.Count; orientation++)
		{
			WorldPosition neighbour = this.GetNeighbourTile(start, (WorldOrientation)orientation, 1);
			int distance = neighbour.IsValid ? this.GetDistance(neighbour, end) : int.MaxValue;
			if (distance < bestDistance)
			{
				bestDistance = distance;
				best = (WorldOrientation)orientation;
			}
		}
		return best;
	}

	public Army GetArmyAtPosition(WorldPosition worldPosition)
	{
		GridMap<Army> armies = this.World.Atlas.GetMap(WorldAtlas.Maps.Armies) as GridMap<Army>;
		return this.World.WorldParameters.Contains(worldPosition) ? armies.GetValue(worldPosition) : null;
	}

	public Region GetRegion(WorldPosition worldPosition)
	{
		short regionIndex = this.GetRegionIndex(worldPosition);
		return (regionIndex < 0) ? null : this.World.Regions[regionIndex];
	}

	/// <summary>
	/// Gets the district of the region's city on the tile, if any.
	/// </summary>
	public District GetDistrict(WorldPosition worldPosition)
	{
		Region region = this.GetRegion(worldPosition);
		return (region == null || region.City == null) ? null : region.City.Districts.FirstOrDefault((District district) => district.WorldPosition == worldPosition);
	}

	public Region GetRegion(int regionIndex)
	{
		return (regionIndex >= 0 && regionIndex < this.World.Regions.Length) ? this.World.Regions[regionIndex] : null;
	}

	public short GetRegionIndex(WorldPosition worldPosition)
	{
		if (!this.World.WorldParameters.Contains(worldPosition))
		{
			return -1;
		}
		return this.regionMap.GetValue(worldPosition);
	}

	/// <summary>
	/// Water freezes while the frozen-tile tag holds for the whole simulation.
	/// </summary>
	/// <summary>
	/// Every empire has explored the whole map: the tile's bits are all of them.
	/// </summary>
	public int GetExplorationBits(WorldPosition worldPosition)
	{
		return ~0;
	}

	public bool IsFrozenWaterTile(WorldPosition worldPosition)
	{
		return this.IsWaterTile(worldPosition) && Cyrotor.Unity.Simulation.SimulationGlobal.GlobalTagsContains(DownloadableContent13.FrozenTile);
	}

	/// <summary>
	/// The world file gives no relief: every tile of the map stands at height 0.
	/// </summary>
	public sbyte GetTerrainHeight(WorldPosition worldPosition)
	{
		return 0;
	}

	public bool IsConstructible(WorldPosition worldPosition, int preventionBits)
	{
		if (!this.World.WorldParameters.Contains(worldPosition))
		{
			return false;
		}
		int tileBits = this.IsWaterTile(worldPosition) ? WorldPositionning.PreventsDistrictTypeExtensionConstruction : 0;
		return (tileBits & preventionBits) == 0;
	}

	public short GetRiverId(WorldPosition worldPosition)
	{
		WorldRiver river = this.World.Rivers.FirstOrDefault((WorldRiver item) => item.RiverPositions.Contains(worldPosition));
		return (river == null) ? (short)-1 : river.Id;
	}

	public WorldRiver GetRiver(short riverId)
	{
		return (riverId >= 0 && riverId < this.World.Rivers.Length) ? this.World.Rivers[riverId] : null;
	}

	public bool IsWaterTile(WorldPosition worldPosition)
	{
		Region region = this.GetRegion(worldPosition);
		return region != null && region.IsOcean;
	}
}
