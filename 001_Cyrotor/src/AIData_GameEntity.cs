/// <summary>
/// What the AI knows of a game entity.
/// </summary>
public class AIData_GameEntity
{
	public AIData_GameEntity(IGameEntity gameEntity)
	{
		this.GameEntity = gameEntity;
	}

	public IGameEntity GameEntity { get; private set; }

	public GameEntityGUID GUID
	{
		get
		{
			return this.GameEntity.GUID;
		}
	}

	public virtual void Refresh()
	{
	}

	public virtual void Release()
	{
	}
}
