/// <summary>
/// A game entity that provides regional effects to the regions around it.
/// </summary>
public interface IRegionalEffectsProviderGameEntity : IGameEntityWithEmpire, IWorldPositionable, IRegionalEffectsProvider<IRegionalEffectsProviderGameEntity>
{
}
