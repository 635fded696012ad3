/// <summary>
/// Commands armies that regroup into one: the army of its master mission is the one the others
/// join.
/// </summary>
public class AICommander_RegroupArmies : AICommander
{
	public AICommander_RegroupArmies() : base(AICommanderMissionDefinition.AICommanderCategory.Regroup)
	{
	}

	public AICommanderMission MasterMission { get; set; }
}
