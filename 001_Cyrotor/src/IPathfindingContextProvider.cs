/// <summary>
/// Declares a single method that produces a PathfindingContext; IPathfindingService methods accept
/// this type as the source of their context.
/// </summary>
public interface IPathfindingContextProvider
{
	PathfindingContext GenerateContext();
}
