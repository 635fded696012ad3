using System;
using System.Collections.Generic;
using Cyrotor;

/// <summary>
/// A battle between the garrisons that joined it: it goes from its setup to its end, and tells
/// its listeners of each garrison that joins and each state it reaches.
/// </summary>
public class Encounter : IGameEntity, IDisposable
{
	private readonly List<IGarrison> garrisons = new List<IGarrison>();

	public Encounter(GameEntityGUID guid)
	{
		this.GUID = guid;
		this.EncounterState = EncounterState.Initialize;
	}

	public event EventHandler<ContenderCollectionChangeEventArgs> ContenderCollectionChange;

	public event EventHandler<EncounterStateChangeEventArgs> EncounterStateChange;

	public GameEntityGUID GUID { get; private set; }

	public EncounterState EncounterState { get; private set; }

	public IEnumerable<IGarrison> Garrisons
	{
		get
		{
			return this.garrisons;
		}
	}

	/// <summary>
	/// A garrison joins the encounter as a contender.
	/// </summary>
	public void Join(IGarrison garrison)
	{
		this.garrisons.Add(garrison);
		garrison.JoinEncounterAsContender(this);
		if (this.ContenderCollectionChange != null)
		{
			this.ContenderCollectionChange(this, new ContenderCollectionChangeEventArgs(this, garrison));
		}
	}

	public void SetEncounterState(EncounterState encounterState)
	{
		this.EncounterState = encounterState;
		if (this.EncounterStateChange != null)
		{
			this.EncounterStateChange(this, new EncounterStateChangeEventArgs(this, encounterState));
		}
	}

	/// <summary>
	/// The garrisons leave the encounter once it has ended.
	/// </summary>
	public void Dispose()
	{
		foreach (IGarrison garrison in this.garrisons)
		{
			garrison.CleanAfterEncounter(this);
		}
		this.garrisons.Clear();
	}
}
