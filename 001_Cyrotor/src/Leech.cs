/*
 * Ties a leeching empire to a leeched game entity, keeping both sides' simulation objects and the
 * turn span of the effect. If the leeched entity is a simulation object wrapper, Initialize
 * forwards its refreshes as NeedRefresh, and Release detaches that handler.
 */
using System;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;

public class Leech : IGameEntity
{
	public Leech(GameEntityGUID guid)
	{
		this.GUID = guid;
	}

	public event EventHandler NeedRefresh;

	public GameEntityGUID GUID { get; set; }

	public LeechDefinition LeechDefinition { get; set; }

	public IGameEntity LeechedEntity { get; set; }

	public SimulationObject LeechedContext { get; set; }

	public Empire LeecherEmpire { get; set; }

	public int StartingTurn { get; set; }

	public int Duration { get; set; }

	public SimulationObject LeechedSimulationObject { get; set; }

	public SimulationObject LeecherSimulationObject { get; set; }

	public void Initialize()
	{
		SimulationObjectWrapper simulationObjectWrapper = this.LeechedEntity as SimulationObjectWrapper;
		if (simulationObjectWrapper != null)
		{
			// Other entity types are not subscribed, so NeedRefresh never fires for them.
			simulationObjectWrapper.Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Wrapper_Refreshed);
		}
	}

	public void Release()
	{
		SimulationObjectWrapper simulationObjectWrapper = this.LeechedEntity as SimulationObjectWrapper;
		if (simulationObjectWrapper != null)
		{
			// A delegate for the same method and target removes the one added in Initialize.
			simulationObjectWrapper.Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Wrapper_Refreshed);
		}
	}

	private void Wrapper_Refreshed(object sender)
	{
		if (this.NeedRefresh != null)
		{
			this.NeedRefresh(this, new EventArgs());
		}
	}
}
