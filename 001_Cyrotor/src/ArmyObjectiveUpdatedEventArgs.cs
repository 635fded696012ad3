/*
 * Event data naming an army only by its GUID, together with the quest army objective that was
 * updated.
 */
using Cyrotor;

public class ArmyObjectiveUpdatedEventArgs : System.EventArgs
{
	public GameEntityGUID ArmyGUID { get; private set; }
	public QuestArmyObjective Objective { get; private set; }

	public ArmyObjectiveUpdatedEventArgs(GameEntityGUID armyGUID, QuestArmyObjective objective)
	{
		ArmyGUID = armyGUID;
		Objective = objective;
	}
}
