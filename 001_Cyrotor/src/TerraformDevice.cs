using Cyrotor;

/// <summary>
/// A device that terraforms the land around it.
/// </summary>
public class TerraformDevice : IGameEntity
{
	public TerraformDevice(GameEntityGUID guid)
	{
		this.GUID = guid;
	}

	public GameEntityGUID GUID { get; private set; }
}
