using System;

/// <summary>
/// A terraform device came into the repository or left it.
/// </summary>
public class TerraformDeviceRepositoryChangeEventArgs : EventArgs
{
	public TerraformDeviceRepositoryChangeEventArgs(GameEntityRepositoryChangeAction action, GameEntityGUID deviceGUID)
	{
		this.Action = action;
		this.DeviceGUID = deviceGUID;
	}

	public GameEntityRepositoryChangeAction Action { get; private set; }

	public GameEntityGUID DeviceGUID { get; private set; }
}
