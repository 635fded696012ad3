/// <summary>
/// A game entity that sees around it.
/// </summary>
public interface IGameEntityWithLineOfSight : IGameEntity, ILineOfSightEntity
{
}
