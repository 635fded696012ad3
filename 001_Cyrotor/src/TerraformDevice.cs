using Cyrotor;

/// <summary>
/// A device that terraforms the land around it: the empire that placed it, on its tile.
/// </summary>
public class TerraformDevice : IGameEntity
{
	public TerraformDevice(GameEntityGUID guid)
	{
		this.GUID = guid;
	}

	public GameEntityGUID GUID { get; private set; }

	public Empire Empire { get; set; }

	public WorldPosition WorldPosition { get; set; }
}
