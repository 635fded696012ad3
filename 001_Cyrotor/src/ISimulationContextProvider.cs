using Cyrotor.Unity.Simulation;

/// <summary>
/// Interface to implement to support generic Simulation context.
/// </summary>
public interface ISimulationContextProvider
{
    /// <summary>
    /// Simulation object used as the context for this feature.
    /// </summary>
    SimulationObject SimulationContext { get; }
}
