using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// The orbs of pack 13. When the world is loaded, a tile of each land region is picked as a
/// spawn; as each season begins, while the pack is shared, each spawn gains an orb. An army that
/// enters a tile with orbs collects them into its empire's stock.
/// </summary>
public class OrbManager : GameAncillary, IService, IOrbService
{
	private readonly List<WorldPosition> orbSpawns = new List<WorldPosition>();

	private readonly Dictionary<WorldPosition, int> orbs = new Dictionary<WorldPosition, int>();

	private World world;

	private IWorldPositionningService worldPositionningService;

	private ISeasonService seasonService;

	public event EventHandler<OrbChangeEventArgs> OrbChange;

	public event EventHandler<OrbsCollectedEventArgs> OrbsCollected;

	public ReadOnlyCollection<WorldPosition> OrbSpawns
	{
		get
		{
			return this.orbSpawns.AsReadOnly();
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		yield return base.BindService<IWorldPositionningService>(serviceContainer, (IWorldPositionningService service) => this.worldPositionningService = service);
		yield return base.BindService<ISeasonService>(serviceContainer, (ISeasonService service) => this.seasonService = service);
		serviceContainer.AddService<IOrbService>(this);
	}

	/// <summary>
	/// Every peer loads the same world and picks its spawns with the same seed.
	/// </summary>
	public override IEnumerator OnWorldLoaded(World world)
	{
		yield return base.OnWorldLoaded(world);
		this.world = world;
		this.PreselectOrbSpawns(0);
		this.seasonService.SeasonChange += this.SeasonService_SeasonChange;
	}

	public void PreselectOrbSpawns(int seed)
	{
		this.orbSpawns.Clear();
		this.orbSpawns.AddRange(this.world.PickTilePerLandRegion(seed, (WorldPosition tile) => !this.worldPositionningService.IsWaterTile(tile)));
	}

	/// <summary>
	/// Each spawn gains an orb.
	/// </summary>
	public void DistributeOrbs()
	{
		WorldPosition[] worldPositions = this.orbSpawns.ToArray();
		this.ApplyOrbsChange(worldPositions, worldPositions.Select((WorldPosition worldPosition) => this.GetOrbValueAtPosition(worldPosition) + 1).ToArray());
		this.CheckArmiesOverOrbsAfterDistribution();
	}

	public void ApplyOrbsChange(WorldPosition[] worldPositions, int[] orbsQuantity)
	{
		for (int index = 0; index < worldPositions.Length; index++)
		{
			if (orbsQuantity[index] > 0)
			{
				this.orbs[worldPositions[index]] = orbsQuantity[index];
			}
			else
			{
				this.orbs.Remove(worldPositions[index]);
			}
		}
		if (this.OrbChange != null)
		{
			this.OrbChange(this, new OrbChangeEventArgs(worldPositions));
		}
	}

	/// <summary>
	/// The orbs of the tile go to the stock of the empire.
	/// </summary>
	public void CollectOrbsAtPosition(WorldPosition worldPosition, Army army, Empire empire)
	{
		int value = this.GetOrbValueAtPosition(worldPosition);
		DepartmentOfTheTreasury departmentOfTheTreasury = empire.GetAgency<DepartmentOfTheTreasury>();
		if (value <= 0 || departmentOfTheTreasury == null)
		{
			return;
		}
		this.orbs.Remove(worldPosition);
		departmentOfTheTreasury.AddResource(DepartmentOfTheTreasury.Resources.Orb, (float)value);
		Diagnostics.Log("[Orbs] {0} collects {1} orb(s) at {2}.", army.GUID, value, worldPosition);
		if (this.OrbsCollected != null)
		{
			this.OrbsCollected(this, new OrbsCollectedEventArgs(worldPosition));
		}
	}

	public int GetOrbValueAtPosition(WorldPosition worldPosition)
	{
		int value;
		return this.orbs.TryGetValue(worldPosition, out value) ? value : 0;
	}

	public void RemoveSpawnTileAtWorldPosition(WorldPosition worldPosition)
	{
		this.orbSpawns.Remove(worldPosition);
	}

	public void CheckArmiesOverOrbsAfterDistribution()
	{
		foreach (WorldPosition worldPosition in this.orbs.Keys.ToArray())
		{
			Army army = this.worldPositionningService.GetArmyAtPosition(worldPosition);
			if (army != null)
			{
				this.CollectOrbsAtPosition(worldPosition, army, (Empire)army.Empire);
			}
		}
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
		if (downloadableContentService != null && downloadableContentService.IsShared(DownloadableContent13.ReadOnlyName))
		{
			this.DistributeOrbs();
		}
	}
}
