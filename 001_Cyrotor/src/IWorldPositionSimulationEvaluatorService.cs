using Cyrotor.Unity.Framework;

/// <summary>
/// Evaluates what a tile would give; the placement cursors only hold it.
/// </summary>
public interface IWorldPositionSimulationEvaluatorService : IService
{
}
