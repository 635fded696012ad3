using Cyrotor;

/// <summary>
/// An army's pending move towards a destination.
/// </summary>
public class ArmyGoToInstruction
{
	public ArmyGoToInstruction(GameEntityGUID armyGUID)
	{
		this.ArmyGUID = armyGUID;
	}

	public GameEntityGUID ArmyGUID { get; private set; }

	public bool IsMoving { get; private set; }

	public bool IsCancelled { get; private set; }

	/// <summary>
	/// Stops the move; silent, the army is not told.
	/// </summary>
	public void Cancel(bool silent)
	{
		this.IsCancelled = true;
		this.IsMoving = false;
	}
}
