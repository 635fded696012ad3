using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// Commands missions of one category for an AI player's empire: it populates them from the
/// mission definitions, evaluates and promotes them (a promoted mission is ticked), refreshes them
/// each turn (a finished one goes) and cancels them.
/// </summary>
public class AICommander
{
	protected AICommander(AICommanderMissionDefinition.AICommanderCategory category)
	{
		this.Category = category;
		this.Missions = new List<AICommanderMission>();
	}

	public AIPlayer AIPlayer { get; set; }

	public AICommanderMissionDefinition.AICommanderCategory Category { get; private set; }

	public Empire Empire
	{
		get
		{
			return this.AIPlayer.Empire;
		}
	}

	/// <summary>
	/// Gets or sets the army that the commander's missions are given, if any.
	/// </summary>
	public GameEntityGUID ForceArmyGUID { get; set; }

	public List<AICommanderMission> Missions { get; private set; }

	public void CancelMission(AICommanderMission mission)
	{
		mission.Completion = AICommanderMission.AICommanderMissionCompletion.Cancelled;
		mission.Release();
		this.Missions.Remove(mission);
	}

	/// <summary>
	/// Ranks the missions by their priority, highest first.
	/// </summary>
	public virtual void EvaluateMission()
	{
		this.Missions.Sort((AICommanderMission left, AICommanderMission right) => this.GetPriority(right).CompareTo(this.GetPriority(left)));
	}

	public virtual float GetPriority(AICommanderMission mission)
	{
		return 1f;
	}

	public virtual void Initialize()
	{
	}

	public virtual bool IsMissionFinished(bool forceStop)
	{
		return forceStop || this.Missions.Count == 0;
	}

	public virtual void PopulateMission()
	{
	}

	/// <summary>
	/// Starts the missions that have not started yet.
	/// </summary>
	public virtual void PromoteMission()
	{
		foreach (AICommanderMission mission in this.Missions)
		{
			if (mission.Completion == AICommanderMission.AICommanderMissionCompletion.None)
			{
				mission.Promote();
			}
		}
	}

	/// <summary>
	/// The missions that succeeded or failed go.
	/// </summary>
	public virtual void RefreshMission()
	{
		foreach (AICommanderMission mission in this.Missions.ToArray())
		{
			if (mission.Completion == AICommanderMission.AICommanderMissionCompletion.Success || mission.Completion == AICommanderMission.AICommanderMissionCompletion.Fail)
			{
				this.CancelMission(mission);
			}
		}
	}

	public virtual void Release()
	{
		for (int index = this.Missions.Count - 1; index >= 0; index--)
		{
			this.CancelMission(this.Missions[index]);
		}
	}

	/// <summary>
	/// Adds the first mission, among the definitions of the commander's category, that holds the
	/// tags; it is given the parameters.
	/// </summary>
	protected void PopulationFirstMissionFromCategory(Tags tags, params object[] parameters)
	{
		AICommanderMissionDefinition definition = Databases.GetDatabase<AICommanderMissionDefinition>(true).FirstOrDefault((AICommanderMissionDefinition match) => match.Category == this.Category && match.Match(tags));
		if (definition == null)
		{
			return;
		}
		AICommanderMission mission = (AICommanderMission)Activator.CreateInstance(typeof(AICommander).Assembly.GetType(definition.Type, true));
		mission.Initialize(this);
		mission.SetParameters(definition, parameters);
		mission.Load();
		this.Missions.Add(mission);
	}
}
