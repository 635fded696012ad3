/// <summary>
/// A game entity whose sight empires share.
/// </summary>
public interface IGameEntityWithSharedSight : IGameEntity, ISharedSightEntity
{
}
