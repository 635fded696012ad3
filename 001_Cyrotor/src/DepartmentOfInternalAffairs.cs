/// <summary>
/// The empire's internal affairs: its journal of quests.
/// </summary>
public class DepartmentOfInternalAffairs : Agency
{
	public DepartmentOfInternalAffairs(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
		this.QuestJournal = new QuestJournal();
	}

	public QuestJournal QuestJournal { get; private set; }
}
