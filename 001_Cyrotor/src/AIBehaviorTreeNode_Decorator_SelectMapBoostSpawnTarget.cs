/*
 * Looks for a map boost in the army's current region that the army can still use and can reach
 * soonest, and stores its position as a MapBoostSpawnInfo under an output variable. Initialize
 * caches the world positioning, downloadable content and map boost services and the simulation
 * descriptor database, which Execute relies on. Execute fails unless the required content is
 * shared, the army is free, boosts exist and the army can move. Candidates are filtered by
 * availability, terrain, continent and turn range, then scored by inverse travel time. An optional
 * detour limit compares the pick against a main target position before the result is written.
 */
using Cyrotor;
using Cyrotor.Unity.AI;
using Cyrotor.Unity.AI.BehaviourTree;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

public class AIBehaviorTreeNode_Decorator_SelectMapBoostSpawnTarget : AIBehaviorTreeNode_Decorator
{
	private IWorldPositionningService worldPositionningService;

	private IDownloadableContentService downloadableContentService;

	private IMapBoostService mapBoostService;

	/// <summary>
	/// Resolves descriptor names from a map boost definition in ArmyHasBoost.
	/// </summary>
	private IDatabase<SimulationDescriptor> simulationDescriptorsDatabase;

	[XmlAttribute]
	public float MaximumTurnDistance
	{
		get;
		set;
	}

	[XmlAttribute]
	public string Output_TargetVarName
	{
		get;
		set;
	}

	[XmlAttribute]
	public float OpportunityMaximumTurn
	{
		get;
		set;
	}

	[XmlAttribute]
	public string OpportunityMaximumTurnName
	{
		get;
		set;
	}

	[XmlAttribute]
	public string OpportunityMainTargetPosition
	{
		get;
		set;
	}

	public AIBehaviorTreeNode_Decorator_SelectMapBoostSpawnTarget()
	{
		this.MaximumTurnDistance = 5f;
		// A negative limit turns off the detour check in Execute.
		this.OpportunityMaximumTurn = -1f;
	}

	public override bool Initialize(BehaviourTree behaviourTree)
	{
		IGameService gameService = global::Cyrotor.Unity.Framework.Services.GetService<IGameService>();
		Diagnostics.Assert(gameService != null);
		this.worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		Diagnostics.Assert(this.worldPositionningService != null);
		this.downloadableContentService = global::Cyrotor.Unity.Framework.Services.GetService<IDownloadableContentService>();
		Diagnostics.Assert(this.downloadableContentService != null);
		this.simulationDescriptorsDatabase = global::Cyrotor.Unity.Framework.Databases.GetDatabase<SimulationDescriptor>(true);
		Diagnostics.Assert(this.simulationDescriptorsDatabase != null);
		this.mapBoostService = gameService.Game.Services.GetService<IMapBoostService>();
		Diagnostics.Assert(this.mapBoostService != null);
		return base.Initialize(behaviourTree);
	}

	protected override Cyrotor.Unity.AI.BehaviourTree.State Execute(AIBehaviorTree aiBehaviorTree, params object[] parameters)
	{
		if (!this.downloadableContentService.IsShared(DownloadableContent19.ReadOnlyName))
		{
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		Army army;
		if (this.GetArmyUnlessLocked(aiBehaviorTree, "$Army", out army) != AIArmyMission.AIArmyMissionErrorCode.None)
		{
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		if (this.mapBoostService.MapBoosts.Count == 0)
		{
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		Region region = this.worldPositionningService.GetRegion(army.WorldPosition);
		float maximumMovement = army.GetPropertyValue(SimulationProperties.MaximumMovement);
		if (maximumMovement <= 0f)
		{
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
		}
		if (!string.IsNullOrEmpty(this.OpportunityMaximumTurnName) && aiBehaviorTree.Variables.ContainsKey(this.OpportunityMaximumTurnName))
		{
			// A named tree variable overrides the limit; the value is unboxed as a float and stays
			// on the node for later runs.
			this.OpportunityMaximumTurn = (float)aiBehaviorTree.Variables[this.OpportunityMaximumTurnName];
		}
		MapBoostSpawnInfo mapBoostSpawnInfo = null;
		float bestScore = 0f;
		foreach (MapBoost mapBoost in this.mapBoostService.GetMapBoostsAtRegion(region))
		{
			float score = 1f;
			if (!mapBoost.IsBuffAvailable)
			{
				continue;
			}
			if (this.ArmyHasBoost(mapBoost.MapBoostDefinition, army))
			{
				continue;
			}
			bool isWaterTile = this.worldPositionningService.IsWaterTile(mapBoost.WorldPosition);
			// Skips boosts on water for land armies and boosts on land for seafaring ones.
			if (isWaterTile == !army.IsSeafaring)
			{
				continue;
			}
			Region boostRegion = this.worldPositionningService.GetRegion(mapBoost.WorldPosition);
			if (boostRegion.ContinentID != region.ContinentID)
			{
				continue;
			}
			float distance = this.worldPositionningService.GetDistance(army.WorldPosition, mapBoost.WorldPosition);
			float turns = distance / maximumMovement;
			// Travel time in turns: distance 12 with movement 4 gives 3 turns, which is dropped if
			// above MaximumTurnDistance and otherwise scored as 1/3.
			if (turns > this.MaximumTurnDistance)
			{
				continue;
			}
			if (turns == 0f)
			{
				// A boost on the army's own tile would divide by zero, so it counts as 0.1 turns
				// and scores 10, beating any farther boost.
				turns = 0.1f;
			}
			score = score / turns;
			if (score > bestScore)
			{
				bestScore = score;
				mapBoostSpawnInfo = new MapBoostSpawnInfo(mapBoost.WorldPosition);
			}
		}
		if (mapBoostSpawnInfo != null)
		{
			if (this.OpportunityMaximumTurn >= 0f)
			{
				int detourTurns = 0;
				int directTurns = 0;
				// Without the main target variable both turn counts stay 0, so the extra-turn test
				// passes whenever the limit is not negative.
				if (aiBehaviorTree.Variables.ContainsKey(this.OpportunityMainTargetPosition))
				{
					WorldPosition worldPosition = (WorldPosition)aiBehaviorTree.Variables[this.OpportunityMainTargetPosition];
					if (!AIBehaviorTreeNode_Decorator_EvaluateOpportunity.IsDetourWorthCheckingFast(this.worldPositionningService, army, mapBoostSpawnInfo.WorldPosition, worldPosition, out directTurns, out detourTurns))
					{
						return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
					}
				}
				// Extra turns of the detour over going straight: direct 3, detour 5 and limit 1
				// give 2 > 1, so the node fails.
				if ((float)(detourTurns - directTurns) > this.OpportunityMaximumTurn)
				{
					return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
				}
			}
			if (aiBehaviorTree.Variables.ContainsKey(this.Output_TargetVarName))
			{
				aiBehaviorTree.Variables[this.Output_TargetVarName] = mapBoostSpawnInfo;
			}
			else
			{
				aiBehaviorTree.Variables.Add(this.Output_TargetVarName, mapBoostSpawnInfo);
			}
			return global::Cyrotor.Unity.AI.BehaviourTree.State.Success;
		}
		return global::Cyrotor.Unity.AI.BehaviourTree.State.Failure;
	}

	/// <summary>
	/// Returns true when every unit carries the tag of each valid boost descriptor found in the
	/// database, and false at the first unit missing one. With no valid descriptors, or none found
	/// in the database, it also returns true, so Execute skips that boost.
	/// </summary>
	private bool ArmyHasBoost(MapBoostDefinition definition, Army army)
	{
		Unit[] units = army.Units.ToArray();
		List<SimulationDescriptorReference> validDescriptors = default(List<SimulationDescriptorReference>);
		definition.GetValidDescriptors(army.Empire, out validDescriptors);
		if (validDescriptors != null)
		{
			SimulationDescriptor descriptor;
			for (int i = 0; i < validDescriptors.Count; i++)
			{
				if (this.simulationDescriptorsDatabase.TryGetValue(validDescriptors[i].Name, out descriptor))
				{
					for (int j = 0; j < units.Length; j++)
					{
						if (!units[j].SimulationObject.Tags.Contains(descriptor.Name))
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}
}
