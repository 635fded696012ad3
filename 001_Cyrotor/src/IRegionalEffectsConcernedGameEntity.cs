/// <summary>
/// A game entity that regional effects reach.
/// </summary>
public interface IRegionalEffectsConcernedGameEntity : IGameEntityWithEmpire, IWorldPositionable, IRegionalEffectsConcerned<IRegionalEffectsConcernedGameEntity>
{
}
