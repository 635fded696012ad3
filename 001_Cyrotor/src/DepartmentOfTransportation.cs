using System.Collections.Generic;

/// <summary>
/// The empire's army movements.
/// </summary>
public class DepartmentOfTransportation : Agency
{
	public DepartmentOfTransportation(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
		this.ArmiesWithPendingGoToInstructions = new List<ArmyGoToInstruction>();
	}

	public List<ArmyGoToInstruction> ArmiesWithPendingGoToInstructions { get; private set; }
}
