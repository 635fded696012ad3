using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;

/// <summary>
/// A battle between the garrisons that joined it, as the clients see it: it goes from its setup
/// through the deployment of its units and its battle, whose rounds the server reports, to its
/// end; it tells its listeners of each contender that joins, each state that it or one of its
/// contenders reaches.
/// </summary>
public class Encounter : IGameEntity, IDisposable
{
	public Encounter(GameEntityGUID guid)
	{
		this.GUID = guid;
		this.EncounterState = EncounterState.Initialize;
		this.Contenders = new List<Contender>();
	}

	public event EventHandler<ContenderCollectionChangeEventArgs> ContenderCollectionChange;

	public event EventHandler<ContenderStateChangeEventArgs> ContenderStateChange;

	public event EventHandler<EncounterStateChangeEventArgs> EncounterStateChange;

	public GameEntityGUID GUID { get; private set; }

	public EncounterState EncounterState { get; private set; }

	public OrderBeginEncounter OrderBeginEncounter { get; private set; }

	public List<Contender> Contenders { get; private set; }

	public IEnumerable<IGarrison> Garrisons
	{
		get
		{
			return this.Contenders.Select((Contender contender) => contender.Garrison);
		}
	}

	/// <summary>
	/// A garrison joins the encounter as a contender.
	/// </summary>
	public void Join(IGarrison garrison)
	{
		this.Contenders.Add(new Contender(this, garrison));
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
	/// Gets whether the contenders deploy their units.
	/// </summary>
	public bool IsInDeploymentPhase()
	{
		return this.Contenders.Any((Contender contender) => contender.ContenderState == ContenderState.Deployment);
	}

	/// <summary>
	/// Gets whether the contenders choose their targets for the next round: between two rounds.
	/// </summary>
	public bool IsInTargetingPhase()
	{
		return this.Contenders.Count > 0 && this.Contenders.All((Contender contender) => contender.ContenderState == ContenderState.TargetingPhaseInProgress || contender.ContenderState == ContenderState.ReadyForNextRound);
	}

	/// <summary>
	/// Gets whether a round is being fought.
	/// </summary>
	public bool IsInResolutionPhase()
	{
		return this.Contenders.Any((Contender contender) => contender.ContenderState == ContenderState.RoundInProgress);
	}

	/// <summary>
	/// The battle begins: the units are deployed on their tiles, then the contenders are ready
	/// and the battle is pending.
	/// </summary>
	public void Begin(OrderBeginEncounter order)
	{
		this.OrderBeginEncounter = order;
		this.SetEncounterState(EncounterState.Deployment);
		this.SetContenderStates(ContenderState.Deployment);
		foreach (EncounterUnit encounterUnit in this.Contenders.SelectMany((Contender contender) => contender.EncounterUnits))
		{
			WorldPosition worldPosition;
			encounterUnit.WorldPosition = order.DeploymentPositions.TryGetValue(encounterUnit.Unit.GUID, out worldPosition) ? worldPosition : WorldPosition.Invalid;
		}
		this.SetContenderStates(ContenderState.ReadyForBattle);
		this.SetEncounterState(EncounterState.BattleIsPending);
	}

	/// <summary>
	/// A round was fought: each instruction of its report goes to its unit, then the contenders
	/// are ready for the next round.
	/// </summary>
	public void ReportRound(OrderEncounterRoundUpdate order)
	{
		if (this.EncounterState != EncounterState.BattleIsInProgress)
		{
			this.SetEncounterState(EncounterState.BattleIsInProgress);
		}
		this.SetContenderStates(ContenderState.RoundInProgress);
		foreach (EncounterUnit encounterUnit in this.Contenders.SelectMany((Contender contender) => contender.EncounterUnits))
		{
			encounterUnit.TargetedPosition = WorldPosition.Invalid;
		}
		foreach (IUnitReportInstruction instruction in order.ReportInstructions)
		{
			EncounterUnit encounterUnit = this.Contenders.SelectMany((Contender contender) => contender.EncounterUnits).FirstOrDefault((EncounterUnit match) => match.Unit.GUID == instruction.UnitGUID);
			if (encounterUnit != null)
			{
				encounterUnit.ReportInstruction(instruction);
			}
		}
		this.SetContenderStates(ContenderState.ReadyForNextRound);
	}

	/// <summary>
	/// The battle is over: each contender takes its result, and its units the health that the
	/// battle left them.
	/// </summary>
	public void End(OrderEndEncounter order)
	{
		this.SetEncounterState(EncounterState.BattleIsReporting);
		foreach (Contender contender in this.Contenders)
		{
			EncounterResult encounterResult;
			contender.EncounterResult = order.EncounterResults.TryGetValue(contender.GUID, out encounterResult) ? encounterResult : EncounterResult.NotAContender;
			foreach (EncounterUnit encounterUnit in contender.EncounterUnits)
			{
				encounterUnit.Unit.SetPropertyBaseValue(SimulationProperties.Health, encounterUnit.GetPropertyValue(SimulationProperties.Health));
			}
			this.SetContenderState(contender, (contender.EncounterResult == EncounterResult.Defeat) ? ContenderState.Defeated : ContenderState.Survived);
		}
		this.SetEncounterState(EncounterState.BattleHasEnded);
	}

	/// <summary>
	/// The garrisons leave the encounter once it has ended; their dead units leave them.
	/// </summary>
	public void Dispose()
	{
		foreach (IGarrison garrison in this.Garrisons)
		{
			garrison.CleanAfterEncounter(this);
		}
		this.Contenders.Clear();
	}

	private void SetContenderStates(ContenderState contenderState)
	{
		foreach (Contender contender in this.Contenders)
		{
			this.SetContenderState(contender, contenderState);
		}
	}

	private void SetContenderState(Contender contender, ContenderState contenderState)
	{
		contender.ContenderState = contenderState;
		if (this.ContenderStateChange != null)
		{
			this.ContenderStateChange(this, new ContenderStateChangeEventArgs(contender, contenderState));
		}
	}
}
