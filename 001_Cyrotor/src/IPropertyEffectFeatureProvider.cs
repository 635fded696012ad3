using Cyrotor.Unity.Simulation;

/// <summary>
/// Interface to implement for features that can be the target of a PropertyEffect
/// </summary>
public interface IPropertyEffectFeatureProvider
{
    /// <summary>
    /// Returns the object that a property effect is applied to.
    /// </summary>
    SimulationObject GetSimulationObject();
}
