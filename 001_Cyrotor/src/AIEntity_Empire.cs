using System.Collections.Generic;
using Cyrotor;

/// <summary>
/// The AI of an empire: its layers (hero assignation, kaiju, mantas, military) and the commanders
/// they set up. Each turn, once the layers have evaluated their needs, a commander whose missions
/// are finished is released and the others refresh their missions.
/// </summary>
public class AIEntity_Empire : AIEntity
{
	private readonly List<AICommander> commanders = new List<AICommander>();

	public AIEntity_Empire(AIPlayer aiPlayer) : base(aiPlayer)
	{
		base.AddLayer(new AILayer_HeroAssignation());
		base.AddLayer(new AILayer_KaijuAdquisition());
		base.AddLayer(new AILayer_Manta());
		base.AddLayer(new AILayer_Military());
	}

	public IEnumerable<AICommander> Commanders
	{
		get
		{
			return this.commanders;
		}
	}

	/// <summary>
	/// Sets up a commander of the empire: it populates its missions and starts them.
	/// </summary>
	public void AddCommander(AICommander commander)
	{
		commander.AIPlayer = base.AIPlayer;
		this.commanders.Add(commander);
		Diagnostics.Log("[AI] {0}: a commander of the category {1} takes on its missions.", commander.Empire.Name, commander.Category);
		commander.Initialize();
		commander.PopulateMission();
		commander.EvaluateMission();
		commander.PromoteMission();
	}

	public override void EvaluateNeeds()
	{
		base.EvaluateNeeds();
		foreach (AICommander commander in this.commanders.ToArray())
		{
			if (commander.IsMissionFinished(false))
			{
				commander.Release();
				this.commanders.Remove(commander);
			}
			else
			{
				commander.RefreshMission();
			}
		}
	}

	public override void Release()
	{
		foreach (AICommander commander in this.commanders)
		{
			commander.Release();
		}
		this.commanders.Clear();
		base.Release();
	}
}
