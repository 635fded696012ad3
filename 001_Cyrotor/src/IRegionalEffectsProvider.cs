using System;
using Cyrotor.Unity.Simulation;

/// <summary>
/// Interface to implement as a provider of regional effects.
/// </summary>
public interface IRegionalEffectsProvider<T>
{
    /// <summary>
    /// Raised when the effects supplied by this provider change.
    /// </summary>
    event Action<T> RefreshProvidedRegionEffects;

    SimulationObjectWrapper GetRegionalEffectsProviderContext();
}
