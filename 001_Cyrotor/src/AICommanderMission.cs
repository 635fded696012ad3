using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Xml.Serialization;

/// <summary>
/// A mission of a commander, carried out by an army. Once promoted it is ticked: it gets its army
/// and creates the army mission whose behaviour tree gives the army its orders; it runs that tree
/// until it succeeds; then the mission succeeds (or starts over, as the mission says).
/// </summary>
public class AICommanderMission : ITickable, IXmlSerializable
{
	protected IAIDataRepositoryAIHelper aiDataRepository;

	protected ITickableRepositoryAIHelper tickableRepository;

	public AICommanderMission()
	{
		this.ArmyMissionParameters = new List<object>();
	}

	public enum AICommanderMissionCompletion
	{
		None,
		Initializing,
		Running,
		Success,
		Fail,
		Cancelled
	}

	public GameEntityGUID AIDataArmyGUID { get; protected set; }

	public List<object> ArmyMissionParameters { get; private set; }

	public AICommander Commander { get; private set; }

	public AICommanderMission.AICommanderMissionCompletion Completion { get; set; }

	/// <summary>
	/// Gets or sets the season that the mission's army is to switch to.
	/// </summary>
	public StaticString SeasonToSwitchTo { get; set; }

	public TickableState State { get; set; }

	public virtual void Initialize(AICommander commander)
	{
		this.Commander = commander;
		this.aiDataRepository = AIScheduler.Services.GetService<IAIDataRepositoryAIHelper>();
		this.tickableRepository = AIScheduler.Services.GetService<ITickableRepositoryAIHelper>();
	}

	public virtual void SetParameters(AICommanderMissionDefinition missionDefinition, params object[] parameters)
	{
	}

	/// <summary>
	/// Runs once the mission is initialized and its parameters set (or read from a save).
	/// </summary>
	public virtual void Load()
	{
	}

	/// <summary>
	/// Starts the mission: it is ticked from now on.
	/// </summary>
	public void Promote()
	{
		this.Completion = AICommanderMission.AICommanderMissionCompletion.Initializing;
		this.State = TickableState.NeedTick;
		this.tickableRepository.Register(this);
	}

	public void Tick()
	{
		if (this.Completion == AICommanderMission.AICommanderMissionCompletion.Initializing)
		{
			this.Initializing();
		}
		else if (this.Completion == AICommanderMission.AICommanderMissionCompletion.Running)
		{
			this.Running();
		}
		if (this.Completion == AICommanderMission.AICommanderMissionCompletion.Success)
		{
			this.Success();
		}
		if (this.Completion == AICommanderMission.AICommanderMissionCompletion.Fail)
		{
			this.State = TickableState.NoTick;
		}
	}

	/// <summary>
	/// The mission ends: its army is set free and it is ticked no more.
	/// </summary>
	public virtual void Release()
	{
		this.tickableRepository.Unregister(this);
		this.State = TickableState.NoTick;
		this.SetArmyFree();
	}

	public virtual void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		this.AIDataArmyGUID = reader.GetAttribute<ulong>("AIDataArmyGUID");
		this.Completion = reader.GetAttribute<AICommanderMission.AICommanderMissionCompletion>("Completion");
		reader.ReadStartElement();
	}

	public virtual void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("AIDataArmyGUID", this.AIDataArmyGUID);
		writer.WriteAttributeString<AICommanderMission.AICommanderMissionCompletion>("Completion", this.Completion);
	}

	/// <summary>
	/// Gets the army mission ready, when the mission has an army that serves no other mission:
	/// the army is the mission's and the mission runs; else it tries again at the next turn.
	/// </summary>
	protected virtual void Initializing()
	{
		AIData_Army armyData = this.aiDataRepository.GetAIData<AIData_Army>(this.AIDataArmyGUID);
		if (armyData != null && (armyData.IsFree || armyData.CommanderMission == this) && this.TryComputeArmyMissionParameter())
		{
			armyData.AssignCommanderMission(this);
			this.Completion = AICommanderMission.AICommanderMissionCompletion.Running;
			return;
		}
		this.State = TickableState.Optional;
	}

	/// <summary>
	/// Runs the army mission's behaviour tree: while an order it gave is unanswered the mission
	/// needs another tick; once the tree succeeds, the mission says how it ends; a tree that runs
	/// or fails goes on at the next turn.
	/// </summary>
	protected virtual void Running()
	{
		AIData_Army armyData = this.aiDataRepository.GetAIData<AIData_Army>(this.AIDataArmyGUID);
		if (armyData == null || armyData.ArmyMission == null)
		{
			this.Completion = AICommanderMission.AICommanderMissionCompletion.Fail;
			return;
		}
		Cyrotor.Unity.AI.BehaviourTree.State state = armyData.ArmyMission.Execute();
		if (state == Cyrotor.Unity.AI.BehaviourTree.State.Success)
		{
			TickableState tickableState;
			this.Completion = this.GetCompletionWhenSuccess(armyData, out tickableState);
			this.State = tickableState;
			return;
		}
		this.State = armyData.ArmyMission.IsWaitingForOrder ? TickableState.NeedTick : TickableState.Optional;
	}

	/// <summary>
	/// The army mission ended; the mission goes on at the next turn at the earliest.
	/// </summary>
	protected virtual void Success()
	{
		this.State = TickableState.Optional;
		AIData_Army armyData = this.aiDataRepository.GetAIData<AIData_Army>(this.AIDataArmyGUID);
		if (armyData != null && armyData.ArmyMission != null)
		{
			armyData.ArmyMission.Release();
			armyData.ArmyMission = null;
		}
	}

	protected virtual AICommanderMission.AICommanderMissionCompletion GetCompletionWhenSuccess(AIData_Army armyData, out TickableState tickableState)
	{
		tickableState = TickableState.Optional;
		return AICommanderMission.AICommanderMissionCompletion.Success;
	}

	protected virtual bool IsMissionCompleted()
	{
		return false;
	}

	protected virtual bool TryComputeArmyMissionParameter()
	{
		return false;
	}

	/// <summary>
	/// Gives the mission's army the army mission of that name, with the parameters: its behaviour
	/// tree is the one of that name.
	/// </summary>
	protected bool TryCreateArmyMission(string armyMissionName, List<object> parameters)
	{
		AIData_Army armyData = this.aiDataRepository.GetAIData<AIData_Army>(this.AIDataArmyGUID);
		AIBehaviorTree definition;
		if (armyData == null || !Databases.GetDatabase<AIBehaviorTree>(true).TryGetValue(armyMissionName, out definition))
		{
			return false;
		}
		this.ArmyMissionParameters.AddRange(parameters);
		if (armyData.ArmyMission != null)
		{
			armyData.ArmyMission.Release();
		}
		armyData.ArmyMission = new AIArmyMission(definition, this.Commander, armyData.Army, this.ArmyMissionParameters.ToArray());
		return armyData.ArmyMission.Initialize();
	}

	/// <summary>
	/// The mission's army leaves it.
	/// </summary>
	protected void SetArmyFree()
	{
		AIData_Army armyData = this.aiDataRepository.GetAIData<AIData_Army>(this.AIDataArmyGUID);
		if (armyData != null && armyData.CommanderMission == this)
		{
			armyData.UnassignCommanderMission();
		}
		this.AIDataArmyGUID = GameEntityGUID.Zero;
	}
}
