using Cyrotor;

/// <summary>
/// An army's pending move along the path of its go-to order: where it stands on the path, and
/// whether it still moves.
/// </summary>
public class ArmyGoToInstruction
{
	public ArmyGoToInstruction(OrderGoTo order)
	{
		this.ArmyGUID = order.GameEntityGUID;
		this.Order = order;
		this.IsMoving = true;
	}

	public GameEntityGUID ArmyGUID { get; private set; }

	public OrderGoTo Order { get; private set; }

	/// <summary>
	/// Gets or sets the index, on the order's path, of the tile the army stands on.
	/// </summary>
	public int PathIndex { get; set; }

	public bool HasArrived
	{
		get
		{
			return this.PathIndex >= this.Order.WorldPath.WorldPositions.Length - 1;
		}
	}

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
