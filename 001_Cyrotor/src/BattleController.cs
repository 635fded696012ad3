using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Leads a battle that the server fights: it knows the state of each contender, whether all are
/// ready for the battle to go on, and fights the rounds, reporting what happened in them.
/// </summary>
public class BattleController
{
	private readonly Dictionary<GameEntityGUID, ContenderState> contenderStates = new Dictionary<GameEntityGUID, ContenderState>();

	public BattleController(BattleSimulation battleSimulation, IEnumerable<GameEntityGUID> contenderGUIDs)
	{
		this.BattleSimulation = battleSimulation;
		foreach (GameEntityGUID contenderGUID in contenderGUIDs)
		{
			this.contenderStates.Add(contenderGUID, ContenderState.Setup);
		}
	}

	public BattleSimulation BattleSimulation { get; private set; }

	public bool SetContenderState(GameEntityGUID contenderGUID, ContenderState contenderState)
	{
		if (!this.contenderStates.ContainsKey(contenderGUID))
		{
			return false;
		}
		this.contenderStates[contenderGUID] = contenderState;
		return true;
	}

	public bool IsEveryContenderInState(ContenderState contenderState)
	{
		return this.contenderStates.Values.All((ContenderState state) => state == contenderState);
	}

	/// <summary>
	/// Fights a round; the instructions that each unit's states report go to the container.
	/// </summary>
	public void ExecuteRound(IInstructionContainer instructionContainer)
	{
		foreach (GameEntityGUID contenderGUID in this.contenderStates.Keys.ToArray())
		{
			this.contenderStates[contenderGUID] = ContenderState.RoundInProgress;
		}
		foreach (BattleUnitState battleUnitState in this.BattleSimulation.ExecuteRound())
		{
			foreach (IUnitReportInstruction instruction in battleUnitState.ReportUnitState())
			{
				instructionContainer.ReportInstruction(instruction);
			}
		}
	}
}
