using Cyrotor;

/// <summary>
/// The army action of taking units from an army to another garrison nearby: the reasons it
/// cannot, which the other transfers give too.
/// </summary>
public class ArmyAction_TransferUnits : ArmyAction
{
	public static readonly StaticString NoUnitSelectedForTransfer = "ArmyActionNoUnitSelectedForTransfer";

	public static readonly StaticString NotEnoughMovementToTransfer = "ArmyActionNotEnoughMovementToTransfer";

	public static readonly StaticString NotEnoughSlotsInNeighbouringArmyForTransfer = "ArmyActionNotEnoughSlotsInNeighbouringArmyForTransfer";

	public static readonly StaticString NotEnoughSlotsInNeighbouringGarrisonForTransfer = "ArmyActionNotEnoughSlotsInNeighbouringGarrisonForTransfer";
}
