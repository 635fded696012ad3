/// <summary>
/// Encounter outcome values, with BattleIsStillInProgress as 0 and NotAContender as 4.
/// </summary>
public enum EncounterResult
{
	BattleIsStillInProgress,
	Defeat,
	Draw,
	Victory,
	NotAContender
}
