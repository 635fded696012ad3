/// <summary>
/// A mark that a quest puts on the map.
/// </summary>
public class QuestMarker : IGameEntityWithWorldPosition
{
	public QuestMarker(GameEntityGUID guid, GameEntityGUID questGUID, WorldPosition worldPosition)
	{
		this.GUID = guid;
		this.QuestGUID = questGUID;
		this.WorldPosition = worldPosition;
	}

	public GameEntityGUID GUID { get; private set; }

	public GameEntityGUID QuestGUID { get; private set; }

	public WorldPosition WorldPosition { get; private set; }
}
