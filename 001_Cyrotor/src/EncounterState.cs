/*
 * Encounter stages from Invalid (0) through setup, deployment and battle to BattleHasEnded.
 */
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Session;
using Cyrotor.Xml.Serialization;

public enum EncounterState
{
	Invalid,
	Initialize,
	Setup,
	Deployment,
	BattleIsPending,
	BattleIsInProgress,
	BattleIsReporting,
	BattleHasEnded
}
