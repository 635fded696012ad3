/// <summary>
/// What the AI knows of an army: the commander's mission it serves, if any, and the army mission
/// that it runs for it.
/// </summary>
public class AIData_Army : AIData_GameEntity
{
	public AIData_Army(Army army) : base(army)
	{
		this.Army = army;
	}

	public Army Army { get; private set; }

	public AICommanderMission CommanderMission { get; private set; }

	public AIArmyMission ArmyMission { get; set; }

	public bool IsFree
	{
		get
		{
			return this.CommanderMission == null;
		}
	}

	public void AssignCommanderMission(AICommanderMission commanderMission)
	{
		this.CommanderMission = commanderMission;
	}

	/// <summary>
	/// Frees the army: it leaves its commander's mission and its army mission ends.
	/// </summary>
	public void UnassignCommanderMission()
	{
		this.CommanderMission = null;
		if (this.ArmyMission != null)
		{
			this.ArmyMission.Release();
			this.ArmyMission = null;
		}
	}

	public override void Release()
	{
		if (this.CommanderMission != null)
		{
			this.UnassignCommanderMission();
		}
	}
}
