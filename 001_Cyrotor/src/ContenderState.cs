/// <summary>
/// Ordered contender states from Invalid (0) through deployment and battle rounds to Survived or
/// Defeated.
/// </summary>
public enum ContenderState
{
	Invalid,
	Setup,
	ReadyForDeployment,
	Deployment,
	ReadyForBattle,
	ReadyForBattle_DeploymentFinished,
	TargetingPhaseInProgress,
	ReadyForNextPhase,
	RoundInProgress,
	ReadyForNextRound,
	Survived,
	Defeated
}
