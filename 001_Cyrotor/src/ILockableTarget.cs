/// <summary>
/// A game entity that can be locked or unlocked on behalf of another entity's GUID.
/// </summary>
public interface ILockableTarget : IGameEntity
{
	bool IsLocked { get; }

	void Lock(GameEntityGUID lockedByGuid, bool locked);
}
