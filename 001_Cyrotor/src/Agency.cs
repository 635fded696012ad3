/*
 * Gives the game's agencies the services they work with: once base initialization has run, the
 * global game and event services and the simulation descriptor database are looked up, and the
 * game's own services only when a game exists.
 */
using System.Collections;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;

/// <summary>
/// Base of the game's agencies: the services an agency works with, found when it is initialized.
/// </summary>
public class Agency : Cyrotor.Unity.Game.Agency
{
	public Agency(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	protected IGameService GameService { get; private set; }

	protected IGameEntityRepositoryService GameEntityRepositoryService { get; private set; }

	protected IWorldPositionningService WorldPositionningService { get; private set; }

	protected IPathfindingService PathfindingService { get; private set; }

	protected IEventService EventService { get; private set; }

	protected IDatabase<SimulationDescriptor> SimulationDescriptorDatabase { get; private set; }

	protected override IEnumerator OnInitialize()
	{
		// The base initialization runs to its end before any service is looked up, since this
		// coroutine yields to it first.
		yield return base.OnInitialize();
		this.GameService = Services.GetService<IGameService>();
		this.EventService = Services.GetService<IEventService>();
		this.SimulationDescriptorDatabase = Databases.GetDatabase<SimulationDescriptor>(false);
		// With no game service or no game, the entity repository, world positioning and
		// pathfinding services stay null.
		if (this.GameService != null && this.GameService.Game != null)
		{
			this.GameEntityRepositoryService = this.GameService.Game.Services.GetService<IGameEntityRepositoryService>();
			this.WorldPositionningService = this.GameService.Game.Services.GetService<IWorldPositionningService>();
			this.PathfindingService = this.GameService.Game.Services.GetService<IPathfindingService>();
		}
	}
}
