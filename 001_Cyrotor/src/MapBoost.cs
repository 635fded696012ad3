using System;

/// <summary>
/// A boost placed on a tile of the map, which an army standing there takes; it is available again
/// once it has come back.
/// </summary>
public class MapBoost : IGameEntityWithWorldPosition
{
	private bool isBuffAvailable;

	public MapBoost(GameEntityGUID guid, MapBoostDefinition mapBoostDefinition, WorldPosition worldPosition)
	{
		this.GUID = guid;
		this.MapBoostDefinition = mapBoostDefinition;
		this.WorldPosition = worldPosition;
		this.isBuffAvailable = true;
	}

	public event EventHandler StatusChanged;

	public GameEntityGUID GUID { get; private set; }

	public MapBoostDefinition MapBoostDefinition { get; private set; }

	public WorldPosition WorldPosition { get; private set; }

	/// <summary>
	/// Gets or sets whether an army may take the boost; a change is told to the listeners.
	/// </summary>
	public bool IsBuffAvailable
	{
		get
		{
			return this.isBuffAvailable;
		}
		set
		{
			if (this.isBuffAvailable != value)
			{
				this.isBuffAvailable = value;
				if (this.StatusChanged != null)
				{
					this.StatusChanged(this, EventArgs.Empty);
				}
			}
		}
	}
}
